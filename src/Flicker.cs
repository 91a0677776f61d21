/*
 * Flickers a material's grey level by ramping its colour up and down in turns after StartFlicker
 * is called. Each turn lasts 1.2 times longer than the one before. The rate in the chosen
 * direction is twice the other, so the level drifts that way until it falls below 0.2 or reaches
 * 1, and then flickering stops.
 */
using UnityEngine;

public class Flicker : MonoBehaviour
{

    private CurrentDirection currentDir;
    private bool flicker;
    private float currentColour;
    private float upRate;
    private float downRate;

    public float speed= 10;

    public enum Direction
    {
        Lighter,
        Darker
    }
    private Direction direction;

    private float switchTime;
    private float currentSwitchTime;
    private enum CurrentDirection
    {
        Up,
        Down
    }

    void Awake()
    {
        // The red channel alone is taken as the starting grey level.
        currentColour = renderer.material.GetColor("_Color").r;
        switchTime = speed / 100;
        // With speed 10, a turn first lasts 0.1 s and the level moves 0.5 per second.
        downRate = upRate = speed / 20;
     }

    public void StartFlicker(Direction direction)
    {
        flicker = true;
        this.direction = direction;

        if(direction == Direction.Darker)
        {
            currentDir = CurrentDirection.Down;
            // A Darker flicker falls at 0.5 per second and rises at 0.25. At speed 10, the first
            // two turns give -0.05 and then +0.03.
            upRate = downRate / 2;
        }
        else
        {
            currentDir = CurrentDirection.Up;
            // These rates and switchTime are not reset, so a second call builds on what earlier
            // calls left.
            downRate = upRate / 2;
        }
    }
    void Update()
    {
        if (flicker)
        {
            currentSwitchTime += Time.deltaTime;
            switch (currentDir)
            {
                case CurrentDirection.Down:
                    currentColour -= Time.deltaTime*downRate;
                    if (currentSwitchTime >= switchTime)
                    {
                        currentSwitchTime = 0;
                        currentDir = CurrentDirection.Up;
                        switchTime *= 1.2f;
                    }
                    // The low stop is checked only while falling, and the high stop only while
                    // rising.
                    if (currentColour < 0.2f )
                    {
                        flicker = false;
                    }
                    break;
                case CurrentDirection.Up:
                    currentColour += Time.deltaTime*upRate;
                    if (currentSwitchTime >= switchTime)
                    {
                        currentSwitchTime = 0;
                        currentDir = CurrentDirection.Down;
                        switchTime *= 1.2f;
                    }

                    if(currentColour >= 1.0f )
                    {
                        flicker = false;
                    }
                    break;
            }

            // Writes the level to all three colour channels, giving grey at full alpha.
            renderer.material.SetColor("_Color", new Color(currentColour,currentColour,currentColour,1));

        }
    }


}

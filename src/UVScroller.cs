/*
 * Scrolls the material's texture offset in the chosen directions, pausing for stopTime at set
 * points and then scrolling on. A single-sided scroller pauses after a full cycle and resets its
 * offset to 0. A double-sided one also pauses half way, at ±0.5. The x and y axes share one stop
 * flag.
 */
using UnityEngine;

public class UVScroller : MonoBehaviour
{
		public bool doubleSided = false;
		 [SerializeField]
		 private  HorizontalDirection horizontalDirection = HorizontalDirection.None;
		 [SerializeField]
		 private  VerticalDirection verticalDirection  = VerticalDirection.None;
		 [SerializeField]
		 private float xSpeed = 1.0f;
		 [SerializeField]
		 private float ySpeed = 1.0f;
		 [SerializeField]
		 private float stopTime = 2.0f;
		 [SerializeField]
		 private bool randomOffsetAtStart = false;

		 public enum HorizontalDirection
		 {
				 None,
				 Right,
				 Left
		 }

		 public enum VerticalDirection
		 {
				 None,
				 Up,
				 Down
		 }

		 
		 private float currentStopTime;
		 private float xOffset;
		 private float yOffset;

		 private bool scrolling;
		 /// <summary>
		 /// Shared by both axes, so a limit reached on either axis pauses both.
		 /// </summary>
		 private bool stop;

		 
		 void Awake ()
		 {
				 // A start value is drawn only for the range each direction moves through: Right
				 // and Up start in -1..0, Left and Down in 0..1.
				 if (randomOffsetAtStart) {
						 if (horizontalDirection != HorizontalDirection.None) {
								 if (horizontalDirection == HorizontalDirection.Right) {
										 xOffset = Random.Range (-1.0f, 0.0f);
								 } else if (horizontalDirection == HorizontalDirection.Left) {
										 xOffset = Random.Range (0.0f, 1.0f);
								 }
						 }
						 if (verticalDirection != VerticalDirection.None) {
								 if (verticalDirection == VerticalDirection.Up) {
										 yOffset = Random.Range (-1.0f, 0.0f);
								 } else if (verticalDirection == VerticalDirection.Down) {
										 yOffset = Random.Range (0.0f, 1.0f);
								 }
						 }
				 }
				 StartScroll ();
		 }

		 void StartScroll ()
		 {
				 scrolling = true;
		 }

		 void Update ()
		 {
				 if (scrolling) {
						 if (!stop) {
								 if (horizontalDirection != HorizontalDirection.None) {
										 if (horizontalDirection == HorizontalDirection.Right) {
												// Right moves the offset negative and Left positive.
												xOffset -= Time.deltaTime * xSpeed;
										 } else if (horizontalDirection == HorizontalDirection.Left) {
												xOffset += Time.deltaTime * xSpeed;
										 }

										 if (doubleSided) {
												 if (horizontalDirection == HorizontalDirection.Left) {

														 // The half-way pause needs a frame whose offset
														 // lands between 0.49 and 0.5. A larger step goes
														 // past it and runs on to the full-cycle pause at 1,
														 // which snaps back to 0.
														 if (xOffset > 0.49f) {
																 if (xOffset < 0.5f) {
																		 stop = true;
																		 xOffset = .5f;
																 } else if (xOffset >= 1.0f) {
																		 stop = true;
																		 xOffset = 0.0f;
																 }
														 }
												 } else if (horizontalDirection == HorizontalDirection.Right) {
														 if (xOffset < -0.49f) {
																 if (xOffset > -0.5f) {
																		 stop = true;
																		 xOffset = -.5f;
																 } else if (xOffset <= -1.0f) {
																		 stop = true;
																		 xOffset= 0.0f;
																 }
														 }
												 }
										 } else {
												 // For a single-sided scroller, reaching ±1 snaps the
												 // offset back to 0. Under a repeating wrap this
												 // looks the same, so the pause shows no jump.
												 if (xOffset >= 1.0f || xOffset <= -1.0f) {
														 stop = true;
														 xOffset = 0.0f;
												 }
										 }
								 }

								 if (verticalDirection != VerticalDirection.None) {
										 if (verticalDirection == VerticalDirection.Up) {
												 yOffset -= Time.deltaTime * ySpeed;
										 } else if (verticalDirection == VerticalDirection.Down) {
												 yOffset += Time.deltaTime * ySpeed;
										 }

										 if (doubleSided) {
												 // Down runs the offset positive and Up negative, as on the
												 // horizontal axis.
												 if (yOffset > 0.49f) {
														 // Both signs are checked whatever the direction, so
														 // a Down scroller that started negative can also
														 // stop at -0.5.
														 if (yOffset < 0.5f) {
																 stop = true;
																 yOffset = 0.5f;
														 } else if (yOffset >= 1.0f) {
																 stop = true;
																 yOffset = 0.0f;
														 }
												 } else if (yOffset < -0.49f) {
														 if (yOffset > -0.5f) {
																 stop = true;
																 yOffset = -0.5f;
														 } else if (yOffset <= -1.0f) {
																 stop = true;
																 yOffset = 0.0f;
														 }
												 }

										 } else {
												 if (yOffset >= 1.0f || yOffset <= -1.0f) {
														 stop = true;
														 yOffset = 0.0f;
												 }
										 }
								 }

								 // Written in the same frame a stop is set, so the snapped offset
								 // is the one shown during the pause.
								 renderer.material.mainTextureOffset = new Vector2 (xOffset, yOffset);
								
						 } else {
								 currentStopTime += Time.deltaTime;
								 // After the pause, scrolling goes on from the snapped offset.
								 if (currentStopTime >= stopTime) {
										 currentStopTime = 0;
										 stop = false;
								 }
						 }
				 }
		 }
}

/*
 * Base class for touch receivers whose callbacks do nothing and return false; a cancel is
 * forwarded to touchUp.
 */
using UnityEngine;

public class NPTouchComponent : MonoBehaviour
{
   	public virtual bool touchDown(NPTouch touch){return false;}
    public virtual bool touchMove(NPTouch touch){return false;}
    public virtual bool touchUp(NPTouch touch){return false;}
    public virtual void touchesUpdated() { }
    public virtual void touchCancel(NPTouch touch) { touchUp(touch); }
}

/*
 * A Text whose text setter stores the string, then colours it by its numeric value and replays a
 * short font-size pulse. Colouring happens only when isChangeColor is set and the string parses as
 * an int. The pulse plays only when isAnim is set and the object is active.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

[SerializeField]
public class ChangeColorText : Text
{
    [HideInInspector]
    public int negativeValue;
    [HideInInspector]
    public int positiveValue;

    [HideInInspector]
    public Color negativeColor;
    [HideInInspector]
    public Color normalColor;
    [HideInInspector]
    public Color positiveColor;

    [HideInInspector]
    public int normalSize;
    [HideInInspector]
    public int maxSize;
    [HideInInspector]
    public bool isAnim = true;
    [HideInInspector]
    public bool isChangeColor = true;

    public override string text
    {
        get
        {
            return base.text;
        }

        set
        {
            base.text = value;             //首先给一个要等待变化的text赋值变化后的值

            if (isChangeColor)
            {
                // Text that is not a number keeps whatever colour it already had.
                if (int.TryParse(value, out int result))
                {
                    // With negativeValue 0 and positiveValue 10, for example, -3 and 0 get
                    // negativeColor, 5 gets normalColor, and 10 and 12 get positiveColor.
                    if (result <= negativeValue)
                    {
                        color = negativeColor;
                    }
                    else if (result > negativeValue && result < positiveValue)
                    {
                        color = normalColor;
                    }
                    else
                    {
                        color = positiveColor;
                    }
                }
            }
            if (gameObject.activeSelf)      //因为子物体在本物体被关闭或显示时同样关闭或显示，所以为了避免子物体在本物体隐藏时报错加上此判断行
            {
                if (isAnim)
                {
                    // The pulse is started and stopped by name, so an earlier pulse ends before
                    // the new one starts.
                    StopCoroutine("ChangeSize");
                    StartCoroutine("ChangeSize");
                }
            }
        }
    }

    IEnumerator ChangeSize()
    {
        // Steps of 2 can pass maxSize when the gap is odd: normalSize 30 and maxSize 35 give 32,
        // 34, 36, then shrink back to 30. A pulse restarted partway through continues from the
        // current size.
        while (fontSize < maxSize)
        {
            fontSize += 2;
            yield return null;
        }
        while (fontSize > normalSize)
        {
            fontSize -= 2;
            yield return null;
        }
    }
}

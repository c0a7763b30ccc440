// Stand-in for NGUI 2 (global namespace, as NGUI has it): widgets hold their state, nothing is drawn.
using System;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;

    public void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int lineWidth;

    /// <summary>Printed size in font-size units: half a unit per character of the longest line, one per line.</summary>
    public Vector2 relativeSize
    {
        get
        {
            string[] lines = text.Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                longest = Math.Max(longest, line.Length);
            }
            return new Vector2(longest * 0.5f, lines.Length);
        }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UISlicedSprite : UISprite
{
}

public class UITexture : UIWidget
{
    public Material material;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

    public Texture mainTexture
    {
        get { return material != null ? material.mainTexture : null; }
        set
        {
            if (material == null)
            {
                material = new Material(Shader.Find("Unlit/Transparent Colored"));
            }
            material.mainTexture = value;
        }
    }
}

public class UIPanel : MonoBehaviour
{
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

/// <summary>On press (the player's "press" command) sends functionName, with its own object as the argument,
/// to target, or to its own object when target is null.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    internal void Send()
    {
        (target != null ? target : gameObject).Send(functionName, gameObject, true, false);
    }
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    string mText = "";

    /// <summary>Setting it also shows it on the label (every UIInput is placed with one).</summary>
    public string text
    {
        get { return mText; }
        set
        {
            mText = value;
            label.text = value;
        }
    }
}

/// <summary>A change of the value sends OnSliderChange (NGUI's default functionName) with the value to eventReceiver
/// (set before the slider's screen wakes).</summary>
public class UISlider : MonoBehaviour
{
    public GameObject eventReceiver;
    float value = 1f;

    public float sliderValue
    {
        get { return value; }
        set
        {
            float v = Math.Clamp(value, 0f, 1f);
            if (v != this.value)
            {
                this.value = v;
                eventReceiver.Send("OnSliderChange", v, true, false);
            }
        }
    }
}

/// <summary>Reposition lays the active children out in one column, in child order, as NGUI's vertical grid
/// (src's grids are all vertical, one column).</summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Vertical,
    }

    public Arrangement arrangement;
    public float cellHeight = 200f;

    public void Reposition()
    {
        int y = 0;
        foreach (Transform t in transform)
        {
            if (t.gameObject.activeSelf)
            {
                t.localPosition = new Vector3(0f, -cellHeight * y++, t.localPosition.z);
            }
        }
    }
}

public static class NGUITools
{
    /// <summary>A clone of the prefab (see Object.Instantiate) placed under parent at the origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        return go;
    }
}

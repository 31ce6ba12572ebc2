// Stand-in for NGUI (a UI package for Unity): labels print their text when it changes, which is the
// screen here; textures keep their material; NGUITools shows and hides objects.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    string textValue;

    public string text
    {
        get { return textValue; }
        set
        {
            if (value == textValue) return;
            textValue = value;
            System.Console.WriteLine("[" + name + "] " + value);
        }
    }
}

public class UITexture : MonoBehaviour
{
    public Material material;
    public int width;
    public int height;

    public Texture mainTexture
    {
        get { return material != null ? material.mainTexture : null; }
    }

    /// <summary>Sizes the widget to its texture.</summary>
    public void MakePixelPerfect()
    {
        if (mainTexture == null) return;
        width = mainTexture.width;
        height = mainTexture.height;
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    public static void SetActiveChildren(GameObject go, bool state, bool immediate)
    {
        for (int i = 0; i < go.transform.childCount; i++) go.transform.GetChild(i).gameObject.SetActive(state);
    }
}

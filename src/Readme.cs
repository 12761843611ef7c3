using System;
using UnityEngine;

// Stores some information about the package and its documentation.
public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    /// <summary>
    /// Serializable, so sections are saved inside the asset and can be edited in the Inspector.
    /// </summary>
    [Serializable]
    public class Section
    {
        public string heading;
        public string text;
        public string linkText;
        public string url;
    }
}

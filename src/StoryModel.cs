/*
 * Serializable data classes: Stories lists Story entries, each with a name, count, background
 * music and an ordered list of frames pairing paragraph text with an image name.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Stories
{
    public List<Story> stories = new List<Story>();
}


[System.Serializable]
public class Story
{
    public string name;

    public int count;

    public string bgMusic;

    public List<StoryFrame> storyFrame = new List<StoryFrame>();
}

[System.Serializable]
public class StoryFrame
{
    public string paragraph;

    public string image;
}

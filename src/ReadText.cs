/*
 * On Start, shows the whole sentence in storyBack, splits it on spaces, then reveals it in Story
 * one word per second. Each revealed word is wrapped in a rich-text colour tag and appended to the
 * text built so far.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text;

public class ReadText : MonoBehaviour
{

    public Text Story;
    public Text storyBack;
    StringBuilder s = new StringBuilder("Hello this is miko");
    string[] myArray;

    void Start()
    {
        storyBack.text = s.ToString();
        // Splitting on a single space means consecutive spaces produce empty entries, and each of
        // those still costs a one-second wait.
        myArray = s.ToString().Split(' ');
        StartCoroutine(WaitAndRead());
    }

    IEnumerator WaitAndRead()
    {
        StringBuilder textString = new StringBuilder();
        foreach (string s1 in myArray)
        {
            yield return new WaitForSeconds(1);

            // The colour tags render only if rich text is enabled on Story. Otherwise they appear
            // literally.
            textString.Append("<color=#008000ff>" + s1 + "</color>");
            textString.Append(" ");
            Story.text = textString.ToString();
        }
    }


}

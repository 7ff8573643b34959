/*
 * Reveals a label's text as a prefix whose length follows position between 0 and 1, keeping the
 * full text in orText. The label is rewritten only when position changes.
 */
using UnityEngine;
using System;
using Unity.JalvoDor.Utils;

[RequireComponent(typeof(UILabel))]
public class UILabelTyper : MonoBehaviour
{
    private UILabel label;
    public string orText = string.Empty;

    [Range(0, 1)]
    public float position = 1;
    /// <summary>
    /// Starting at 1 means nothing is rewritten until position moves away from 1.
    /// </summary>
    private float prevPosition = 1;

    void Start()
    {
        label = GetComponent<UILabel>();

        // An explicitly set orText takes priority over the label's text.
        if (orText == string.Empty)
            orText = label.text;
    }

    void Update()
    {
        if (prevPosition != position)
        {
            prevPosition = position;

            //get min letter
            int minLetter = (int)Mathf.Round(position.Clamp() * orText.Length);
            if (minLetter == 0)
                label.text = string.Empty;
            else
            {
                label.text = orText.Substring(0, minLetter);
            }


        }
    }
}

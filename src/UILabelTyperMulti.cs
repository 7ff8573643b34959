/*
 * Reveals several labels one after another from a single position value. Each label owns an equal
 * slice of the 0–1 range, and MapValue remaps that slice to the label's own 0–1 progress. Labels
 * with nothing revealed are deactivated.
 */
using UnityEngine;
using Unity.JalvoDor.Utils;

public class UILabelTyperMulti : MonoBehaviour
{
    public UILabel[] labels = new UILabel[0];
    /// <summary>
    /// These are the full texts, captured once in Start and kept in the same order as labels.
    /// </summary>
    string[] orTexts = new string[0];

    [Range(0, 1)]
    public float position = 1;
    private float prevPosition = 1;

    void Start()
    {
        orTexts = new string[labels.Length];

        for (int i = 0; i < labels.Length; i++)
        {
            orTexts[i] = labels[i].text;
        }
    }

    void Update()
    {
        if (prevPosition != position)
        {
            prevPosition = position;

            //cutoff
            float stepSize = 1.0f / labels.Length;

            for (int i = 0; i < labels.Length; i++)
            {
                float posCut = Misc.MapValue(position, i * stepSize, (i + 1) * stepSize, 0, 1f);
                //get min letter
                int minLetter = (int)Mathf.Round(orTexts[i].Length * posCut);
                // The substring length is orTexts[i].Length × posCut rounded, so the label must
                // have been captured in Start.
                labels[i].text = orTexts[i].Substring(0, minLetter);

                if (minLetter == 0)
                    labels[i].gameObject.SetActive(false);
                else
                    labels[i].gameObject.SetActive(true);
            }
        }
    }
}

/*
 * Splits one position value across several UILabelTyperMulti typers in order, giving each an equal
 * slice of the 0–1 range remapped through MapValue. Each typer then redraws on its own next
 * Update.
 */
using UnityEngine;

public class UILabelTyperMultiController : MonoBehaviour
{
    public UILabelTyperMulti[] multiTypers = new UILabelTyperMulti[0];

    [Range(0, 1)]
    public float position = 1;
    private float prevPosition = 1;

    void Start()
    {

    }

    void Update()
    {
        if (prevPosition != position)
        {
            prevPosition = position;

            //going in order, one typer after another
            float stepSize = 1.0f / multiTypers.Length;

            for (int i = 0; i < multiTypers.Length; i++)
            {
                float posCut = Unity.JalvoDor.Utils.Misc.MapValue(position, i * stepSize, (i + 1) * stepSize, 0, 1f);
                // This only sets the typer's position. The typer's own Update detects the change
                // and rewrites its labels.
                multiTypers[i].position = posCut;
            }
        }
    }
}

/*
 * Plays a menu panel's show or hide animation whenever its visible flag changes, whether the flag
 * is set directly or through Show. Requests are ignored until StateChanged reports that the
 * running animation reached a state; StateChanged then records that state and raises
 * OnStateChanged.
 */
using UnityEngine;

using UnityEngine.UI;

using Unity.JalvoDor.Utils;


public class MenuContainer : MonoBehaviour
{
    public Animator animator;
    public string showState;
    public string hideState;

    /// <summary>
    /// Set by Show and cleared only by StateChanged, so a Show call made while an animation runs is
    /// dropped.
    /// </summary>
    private bool inAnimation = false;
    public bool visible = true;
    private bool prVisible = true;

    internal string lastState = string.Empty;

    public event ObjectEventHandler OnStateChanged;

    void Start()
        {

        }
    void Update()
        {
            // Comparing with the previous value lets an inspector or script toggle visible and
            // still start the matching animation on the next frame.
            if (prVisible != visible)
            {
                prVisible = visible;
                Show(visible);
            }
        }


    public void Show(bool isVisible)
        {
            if (inAnimation)
                return;

            visible = isVisible;

            if (!visible)
            {
                inAnimation = true;
                animator.Play(hideState, 0, 0f);
            }
            else
            {
                inAnimation = true;
                animator.Play(showState, 0, 0f);
            }
        }

    public void StateChanged(string state)
        {
            Debug.Log("Cont State: " + state);

            lastState = state;

            inAnimation = false;

            if (OnStateChanged != null)
                OnStateChanged(this);
        }

    public void DoTitleChange()
        {

        }
}

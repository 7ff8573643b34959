/*
 * Links character animation events to Player and, every physics step, places the ball by blending
 * between an animated transform and the hand. ShootEnded and BallRelease forward throw events to
 * Player. While ballPosMaster is not exactly 1, this component keeps the ball kinematic and off
 * the hand. At 1 it stops the ball once and sets ballOnHand, handing control back to Player.
 */
using UnityEngine;
public class PlayerAvatar : MonoBehaviour
{
    public Player player;
    public Transform ballTarget;
    private Animator an;
    private float ballPosVal;
    public float ballPosMaster = 0;
    internal Vector3 startPosition = Vector3.zero;
    internal Quaternion startRotation;


    public Transform ballAnimTransform;
    public Transform camAnimTransform;

    


    public float ballRetFact = 1;
    public float ballPushFact = 5;
    public float ballDragFact = 1;








    Vector3 pushDir = Vector3.forward;

    int ballPosParam = Animator.StringToHash("BallPos");

    void Start()
        {
            an = GetComponent<Animator>();



            
        }
    /// <summary>
    /// Fires the animator's ShootEnd trigger and lets Player restore normal animation speed.
    /// </summary>
    void ShootEnded()
        {
            an.SetTrigger("ShootEnd");

            player.ShootEnded();
        }
    void BallRelease()
        {
            player.RelaseBall();
        }

    public void BallPush(string hand, float factor = 1)
        {

        }
    public void OnAnimationEvent(string name)
        {
            Debug.Log("Avatar Anim Event: " + name);
            switch (name)
            {
                case "LevelAnimStart":
                {
                    player.ball.isKinematic = true;
                }
                break;
                case "BallPushR":
                {
                    BallPush("R", 1);

                    Game.currentLevel.levelAudio.whissle = true;
                }
                break;

            }
        }

    void FixedUpdate()
        {
            // Exactly 1 returns the ball to the hand once, with gravity on and motion cleared. Any
            // other value places the ball every step at Lerp(ballAnimTransform, hand,
            // ballPosMaster), with the animated rotation and a height floor of minY. For example,
            // 0.25 puts it a quarter of the way toward the hand.
            if (ballPosMaster == 1 && !player.ballOnHand)
            {
                player.ball.constraints = RigidbodyConstraints.None;
                player.ball.isKinematic = true;
                player.ball.useGravity = true;
                player.ball.velocity = Vector3.zero;
                player.ball.angularVelocity = Vector3.zero;
                player.ballOnHand = true;
            }
            else if (ballPosMaster != 1)
            {
                player.ballOnHand = false;
                
                player.ball.isKinematic = true;
                player.ball.useGravity = false;
                player.ball.velocity = Vector3.zero;
                player.ball.angularVelocity = Vector3.zero;
                player.ball.constraints = RigidbodyConstraints.None;
                Vector3 posAdjust = player.handBone.TransformVector(player.positionAdjust);
                Vector3 hPos = player.handBone.position + posAdjust;


                // Vector3.Lerp clamps its factor to 0..1, so values outside that range pin the
                // ball to one end.
                hPos = Vector3.Lerp(ballAnimTransform.position, hPos, ballPosMaster);
                if (hPos.y < player.minY)
                {
                    hPos.y = player.minY;
                }
                player.ball.transform.position = hPos;
                player.ball.transform.rotation = ballAnimTransform.rotation;
            }
        }
    void Update()
        {

        }
}

/*
 * Turns a mouse or touch swipe into a ball shot with an optional curve. Player samples the pointer
 * every physics step into PlayerTouch, which keeps timestamped samples of the last two seconds. On
 * release, PlayerTouch.Stop measures the path by arc length, finds its sharpest bend as a cut
 * point and derives the shot direction, speed and after-cut curve. It writes the curve data back
 * into Player and calls Player.Shoot. Shoot starts the throw animation. PlayerAvatar.BallRelease
 * then calls RelaseBall, which launches the ball, and FixedUpdate adds curve force and resets the
 * shot after three seconds.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;
using Unity.JalvoDor.Utils;

public class PlayerTouchPos
{
    public Vector2 pos;

    /// <summary>
    /// Filled by UpdatePositions from cumulative segment lengths: the fraction of the path at which
    /// this sample's segment starts, and the fraction at which the next sample starts.
    /// </summary>
    public float relPos;
    public float relPosTo;

    public float time;
    public float angle;
    public float angleDiff;

    /// <summary>
    /// Pixel distance to the next sample, set only when that sample arrives, so the newest sample
    /// keeps 0.
    /// </summary>
    public float length = 0;

    /// <summary>
    /// Screen widths per second along the segment leaving this sample.
    /// </summary>
    public float velocity;

    /// <summary>
    /// Absolute angle change between this sample and the path point cutAngleSearchLen further
    /// along; FindCutIndex picks its largest value as the cut.
    /// </summary>
    public float comuAngleDiff;


    /// <summary>
    /// Returned by Evaluate at the path end, so the caller gets its own copy instead of the stored
    /// sample.
    /// </summary>
    public PlayerTouchPos Clone()
        {
            PlayerTouchPos p = new PlayerTouchPos();
            p.pos = this.pos;
            p.relPos = this.relPos;
            p.relPosTo = this.relPosTo;
            p.time = this.time;
            p.angle = this.angle;
            p.angleDiff = this.angleDiff;
            p.length = this.length;
            p.velocity = this.velocity;
            p.comuAngleDiff = this.comuAngleDiff;

            return p;
        }
}
public class PlayerTouch
{
    private float lastUpdateTime;
    private List<PlayerTouchPos> positions = new List<PlayerTouchPos>();

    /// <summary>
    /// Samples are spaced more than 0.01 s apart, and those older than trackTime seconds are
    /// dropped, so a long hold keeps only its most recent two seconds.
    /// </summary>
    private float updateInterval = 0.01f;
    private float trackTime = 2;
    internal bool running = true;
    /// <summary>
    /// -1 means no cut. Start resets it, and Stop reads it to split shoot and after lengths before
    /// overwriting it with FindCutIndex's result.
    /// </summary>
    internal int cutIndex = -1;
    internal Player player;
    /// <summary>
    /// Window as a fraction of total path length (5%). It sets how far ahead comuAngleDiff looks,
    /// and FindCutIndex skips samples that start inside the first window.
    /// </summary>
    private float cutAngleSearchLen = 0.05f;

    internal Vector2 shootDirection = Vector2.zero;
    internal Vector2 afterDirection = Vector2.zero;

    /// <summary>
    /// First sample of the curving part after the cut, set by FindCutIndex and read by Stop and
    /// GetAfterCurves.
    /// </summary>
    private int cutEndIndex = 0;

    internal float shootAngle = 0;
    internal float afterAngle = 0;
    internal float shootLength = 0;
    internal float afterLength = 0;
    internal float shootSpeed = 0;

    /// <summary>
    /// Finds the segment whose [relPos, relPosTo) contains the clamped fraction, e.g. with relPos
    /// 0, 0.4, 0.7 a pos of 0.5 returns 1. It returns the last index for 1 and 0 when nothing
    /// matches or there are fewer than two samples.
    /// </summary>
    public int GetIndexAtPos(float pos)
        {
            if (positions.Count < 2)
                return 0;

            if (pos>1)
                pos = 1;

            if (pos<0)
                pos = 0;

            if (pos==1)
                return positions.Count-1;

            for (int i=0;i<(positions.Count-1);i++)
            {
                PlayerTouchPos pt = positions[i];
                if (pt.relPos <= pos && pt.relPosTo>pos)
                {
                    return i;
                }
            }

            return 0;
        }
    /// <summary>
    /// Builds a sample at a path fraction by blending the matching segment's start sample with the
    /// next one through Misc.MapValue. Length and time are not blended. The loop covers segments up
    /// to index Count-3, so a fraction inside the final segment, or fewer than two samples, returns
    /// the all-default pout.
    /// </summary>
    public PlayerTouchPos Evaluate(float pos)
        {
            PlayerTouchPos pout = new PlayerTouchPos();

            if (positions.Count < 2)
                return pout;
            
            if (pos>1)
                pos = 1;

            if (pos<0)
                pos = 0;

            if (pos==1)
            {
                pout = positions[positions.Count - 1];
                return pout.Clone();
            }
            
            for (int i=0;i<(positions.Count-2);i++)
            {
                PlayerTouchPos pt = positions[i];
                if (pt.relPos <= pos && pt.relPosTo>=pos)
                {
                    PlayerTouchPos pt2 = positions[i+1];

                    pout.pos = Misc.MapValue(pos, pt.relPos, pt.relPosTo, pt.pos, pt2.pos);
                    pout.angle = Misc.MapValue(pos, pt.relPos, pt.relPosTo, pt.angle, pt2.angle);
                    pout.angleDiff = Misc.MapValue(pos, pt.relPos, pt.relPosTo, pt.angleDiff, pt2.angleDiff);
                    pout.velocity = Misc.MapValue(pos, pt.relPos, pt.relPosTo, pt.velocity, pt2.velocity);
                    pout.comuAngleDiff = Misc.MapValue(pos, pt.relPos, pt.relPosTo, pt.comuAngleDiff, pt2.comuAngleDiff);

                    break;
                }
            }

            return pout;
        }

    /// <summary>
    /// Signed degree difference that treats one angle above 270 and the other below 90 as
    /// neighbours across 0. For example, (350, 10) gives 360-350+10 = 20 and (10, 350) gives -20,
    /// while (100, 40) gives 60.
    /// </summary>
    public float GetAngleDiff(float angle1, float angle2)
        {
            if (angle1>270 && angle2<90)
                return 360-angle1 + angle2; 

            if (angle2>270 && angle1<90)
                return -(360-angle2 +angle1);

            return angle1 - angle2;
        }
    /// <summary>
    /// While running, appends a sample when noTouch is false and more than updateInterval has
    /// passed since the last one. Each new sample completes the previous sample's length, angle and
    /// velocity. Velocity divides pixels by screen width and seconds, e.g. 96 px in 0.02 s on a 960
    /// px wide screen is 5. Old samples are pruned on every call, including noTouch calls.
    /// </summary>
    public void Update(Vector2 pos, bool noTouch = false)
        {
            if (!running)
                return;

            if (!noTouch && Time.time - lastUpdateTime > updateInterval)
            {
                PlayerTouchPos pt;
                lastUpdateTime = Time.time;


                pt = new PlayerTouchPos();
                pt.time = lastUpdateTime;
                pt.pos = pos;
                
                if (positions.Count>0)
                {
                    PlayerTouchPos pt2 = positions[positions.Count -1];
                    Vector2 pos2 = pt2.pos;
                    

                    pt2.length = Vector2.Distance(pos2, pos);
                    // The newest sample copies the segment angle so it has a direction before any
                    // later sample exists.
                    float angle = GetAngle(pos2, pos);
                    pt2.angle = angle;
                    pt.angle = angle;

                    pt2.velocity = pt2.length / Screen.width / (pt.time - pt2.time);
                    pt.velocity = pt2.velocity;
                }

                positions.Add(pt);

                // A sample's angleDiff needs the angle of the segment after it, which is known
                // only once two newer samples exist.
                if (positions.Count>2)
                {
                    PlayerTouchPos pt2 = positions[positions.Count - 3];
                    PlayerTouchPos pt3 = positions[positions.Count - 2];

                    pt2.angleDiff = GetAngleDiff(pt3.angle, pt2.angle);
                }
            }

            if (positions.Count>0)
            {
                PlayerTouchPos pt = positions[0];
                // The list is time-ordered, so pruning from the front stops at the first sample
                // younger than trackTime.
                while (Time.time - pt.time>trackTime)
                {
                    positions.RemoveAt(0);
                    
                    if (positions.Count>0)
                    {
                        pt =  positions[0];
                    }
                    else
                    {
                        break;
                    }
                }
            }

        }

    /// <summary>
    /// Prepares the path for analysis and must run before FindCutIndex. relPos is cumulative length
    /// divided by lenSum, each relPosTo is copied from the next sample's relPos, and the last
    /// sample gets fixed end values. comuAngleDiff is computed only after every relPos is set,
    /// because Evaluate searches by relPos.
    /// </summary>
    public void UpdatePositions()
        {
            if (positions.Count<2)
                return;

            float lenSum = 0;

            // lenSum adds only the lengths of samples 0 to Count-3, while curLen below walks to
            // Count-2. For example, three 10 px segments give lenSum 20 and relPos 0, 0.5 and 1.
            for (int i=0;i<(positions.Count -2);i++)
            {
                PlayerTouchPos pt = positions[i];
                lenSum += pt.length;
            }

            float curLen = 0;

            for (int i=0;i<(positions.Count -1);i++)
            {
                float relPos = curLen / lenSum;
                PlayerTouchPos pt = positions[i];
                

                pt.relPos = relPos;
                if (i>0)
                {
                    positions[i-1].relPosTo = pt.relPos;
                }


                
                curLen += pt.length;
            }

            positions[positions.Count-1].relPos = 1 - positions[positions.Count-2].relPos;
            positions[positions.Count-1].relPosTo = 1;

            positions[positions.Count-1].angle = positions[positions.Count-2].angle;
            positions[positions.Count-1].angleDiff = 0;
            positions[positions.Count-1].comuAngleDiff = 0;
            


            // Compares each sample's angle with the interpolated angle cutAngleSearchLen ahead;
            // samples whose look-ahead point reaches 1 or beyond get 0.
            for (int i=0;i<(positions.Count -1);i++)
            {
                PlayerTouchPos pt = positions[i];

                float relPosNow = pt.relPos + cutAngleSearchLen;

                if (relPosNow < 1)
                {
                    PlayerTouchPos ptNow = Evaluate(relPosNow);

                    pt.comuAngleDiff = Mathf.Abs(GetAngleDiff(pt.angle, ptNow.angle));
                }
                else
                {
                    pt.comuAngleDiff = 0;
                }
            }

            // The last sample copies its predecessor's value, so a bend there is not lost when
            // FindCutIndex scans the whole list.
            positions[positions.Count-1].comuAngleDiff = positions[positions.Count-2].comuAngleDiff;
            
        }

    /// <summary>
    /// Returns the sample with the largest comuAngleDiff beyond the first window, or -1 when none
    /// exceeds 0. It also sets cutEndIndex to one past the segment a window after the cut. If
    /// enough samples follow, it moves cutEndIndex forward to the first later sample turning less
    /// than 20 degrees. Otherwise it steps back one. With no cut, the window is measured from 0.
    /// </summary>
    public int FindCutIndex()
        {
            int cutIndex = -1;

            float maxAngDiff = 0;
            for (int i=0;i<positions.Count;i++)
            {
                PlayerTouchPos pt = positions[i];
                if (Mathf.Abs(pt.comuAngleDiff)>maxAngDiff && pt.relPos > cutAngleSearchLen)
                {
                    maxAngDiff = Mathf.Abs(pt.comuAngleDiff);
                    cutIndex = i;
                }
            }

            float tcp = 0;
            if (cutIndex>=0)
            {
                tcp = positions[cutIndex].relPos;
            }

            cutEndIndex = GetIndexAtPos(tcp + cutAngleSearchLen)+1;

            if ( cutEndIndex < (positions.Count-2) )
            {
                for (int i=cutEndIndex+1;i<positions.Count; i++)
                {
                    PlayerTouchPos pt = positions[i];

                    if ( Mathf.Abs(pt.angleDiff) < 20 )
                    {
                        cutEndIndex = i;
                        break;
                    }
                }
            }
            else
            {
                cutEndIndex--;
            }
            


            return cutIndex;
        }
    /// <summary>
    /// Walks back from the newest sample, summing lengths until more than 30 px are covered. It
    /// zeroes comuAngleDiff from there up to endPos-2 and returns GetAngle from that start sample
    /// to the newest one. With under 30 px in total, start and end are the same sample.
    /// </summary>
    public float ComputeAngleDiff(float dur)
        {
            if (positions.Count < 3)
                return 0;


            int endPos = positions.Count - 1;
            int startPos = endPos;
            float len = 0;

            if (endPos<0)
                return 0;

            for (int i=endPos; i>=0; i--)
            {
                PlayerTouchPos pt = positions[i];
                len += pt.length;

                if (len > 30)
                {
                    startPos = i;
                    break;
                }
            }
            if (endPos>=positions.Count)
                endPos = positions.Count-1;

            if (startPos>=positions.Count)
                startPos = positions.Count-1;

            for (int i=startPos; i < endPos-1; i++)
            {
                positions[i].comuAngleDiff = 0;
            }
            
            return GetAngle(positions[startPos].pos, positions[endPos].pos);
        }
    /// <summary>
    /// Builds curve data only when a cut exists and afterLength (a fraction of screen size set in
    /// Stop) exceeds 0.15. The first curve keys each sample's angleDiff from cutEndIndex on,
    /// rescaled from [min, max] to [0, 1]. Key times are rescaled so cutEndIndex is 0 and the end
    /// is 1, e.g. offset 0.6 and relPos 0.8 give 0.5. The second curve gets no keys. Otherwise both
    /// curves are flat zero.
    /// </summary>
    public AnimationCurve[] GetAfterCurves()
        {
            if (cutIndex > 0 && afterLength > 0.15f)
            {
                AnimationCurve curve = new AnimationCurve();
                AnimationCurve curve2 = new AnimationCurve();

                // min and max start at 0, so the mapped range always contains 0 even when every
                // angleDiff has the same sign.
                float min = 0;
                float max = 0;

                float timeOffset = positions[cutEndIndex].relPos;
                float timeLen = 1 - timeOffset;
                for (int i=cutEndIndex; i<positions.Count-1; i++)
                {
                    PlayerTouchPos pt = positions[i];

                    if (pt.angleDiff > max)
                        max = pt.angleDiff;

                    if (pt.angleDiff < min)
                        min = pt.angleDiff;
                }
                

                float time;

                PlayerTouchPos pt2 = positions[cutEndIndex];
                curve.AddKey(0, Misc.MapValue( pt2.angleDiff, min, max, 0, 1) );
                
                for (int i=cutEndIndex+1; i<positions.Count-1; i++)
                {
                    PlayerTouchPos pt = positions[i];

                    time = (pt.relPos - timeOffset) / timeLen;

                    curve.AddKey(time, Misc.MapValue( pt.angleDiff, min, max, 0, 1) );
                }

                
                return new AnimationCurve[]{ curve, curve2 };
            }
            else
            {
                return new AnimationCurve[]{ AnimationCurve.Linear(0, 0, 1, 0),AnimationCurve.Linear(0, 0, 1, 0)};                
            }

            
        }

    /// <summary>
    /// Runs once per release and analyses the finished swipe; it needs more than five samples. A
    /// busy level returns before running is cleared, so Player calls it again on the next step. It
    /// first uses the cutIndex left from the previous analysis, or the path end when that is -1,
    /// for shootAngle and shootLength. It then finds the real cut and computes speed, directions
    /// and after values. Finally it writes afterDir and the curves into Player and shoots if the
    /// swipe was long enough.
    /// </summary>
    public void Stop()
        {
            if (Game.currentLevel.isBussy)
                return;

            running = false;

            UpdatePositions();

            if (positions.Count>5)
            {
                int lastIndex = cutIndex;
                if (lastIndex==-1)
                    lastIndex = positions.Count-1;

                shootAngle = GetAngle( positions[0].pos, positions[lastIndex].pos );
                afterAngle = GetAngle( positions[lastIndex].pos, positions[positions.Count-1].pos );

                if (cutIndex==-1)
                    afterAngle = 0;

                shootLength = 0;
                // Lengths are normalized by the mean of the screen sides, e.g. 1920x1080 gives
                // 1500 px, so 600 px becomes 0.4.
                float screenLength = (Screen.width+Screen.height) * 0.5f;
                for (int i=0;i<(positions.Count-1);i++)
                {
                    PlayerTouchPos pt = positions[i];

                    if (i<lastIndex)
                    {
                        shootLength += pt.length;
                    }
                    else
                    {
                        afterLength += pt.length;
                    }
                }
                shootLength /= screenLength;

                cutIndex = FindCutIndex();

                if (cutIndex>0)
                {
                    float cutLength = 0;
                    for (int i=0;i<cutIndex;i++)
                        cutLength += positions[i].length;
                    // Screen lengths per second up to the cut, e.g. 600 px on a 1500 px screen
                    // length over 0.2 s gives 2.
                    shootSpeed = cutLength / screenLength / (positions[cutIndex].time - positions[0].time);

                    shootDirection = positions[cutIndex].pos - positions[0].pos;
                    shootDirection.Normalize();

                    afterDirection = positions[positions.Count-1].pos - positions[cutIndex].pos;
                    afterDirection.Normalize();


                    afterAngle = GetAngle( positions[cutEndIndex].pos, positions[positions.Count-1].pos );


                    // Rotates Vector3.right by afterAngle about Vector3.back; Player.FixedUpdate
                    // uses the result as the curve-force direction.
                    player.afterDir = Quaternion.AngleAxis(afterAngle, Vector3.back) * Vector3.right;

                    
                    // Overwrites the sum from the loop above with the straight distance from
                    // cutEndIndex to the end, as a fraction of screen length.
                    afterLength = Vector2.Distance( positions[cutEndIndex].pos, positions[positions.Count-1].pos) / screenLength;
                }
                else
                {
                    shootSpeed =  shootLength / (positions[positions.Count-1].time - positions[0].time);
                    shootDirection = positions[positions.Count-1].pos - positions[0].pos;
                    shootDirection.Normalize();
                    afterDirection = Vector2.zero;

                    afterAngle = 0;
                    afterLength = 0;
                }

                AnimationCurve[] curves = GetAfterCurves();
                player.afterCurveX = curves[0];
                player.afterCurveY = curves[1];


                
                Debug.Log("Shoot Angle: " + shootAngle.ToString("n2") + ", Direction: " + shootDirection.ToString("n2") + ", Length: " + shootLength.ToString("n2") + ", Speed: " + shootSpeed.ToString("n2") );
                Debug.Log("After Angle: " + afterAngle.ToString("n2") + ", Length: " + afterLength.ToString("n2") );


                // Swipes shorter than 20% of screen length are analysed but do not shoot.
                // Player.Shoot reads shootDirection and shootSpeed from this object.
                if (shootLength>0.2f)
                {
                    player.Shoot();
                }
            }
        }
    /// <summary>
    /// Ignored while the level is busy. Resets the samples and cut for a new swipe. Setting
    /// lastUpdateTime to now means the first sample is taken only after updateInterval has passed.
    /// </summary>
    public void Start()
        {

            if (Game.currentLevel.isBussy)
                return;


            Clear();
            cutIndex = -1;
            running = true;
            lastUpdateTime = Time.time;
        }
    /// <summary>
    /// Editor-only debug drawing. LoadOrtho maps 0..1 to the screen, so pixel positions are divided
    /// by screen size. Segments before cutIndex are red and the rest blue, and the colour is set
    /// before SetPass so the pass uses it.
    /// </summary>
    public void Draw (Material mat)
        {
            if (positions.Count < 2)
                return;

            if (!Application.isEditor)
                return;

            GL.PushMatrix();
            GL.LoadOrtho();

            for (int i=0;i<(positions.Count-1);i++)
            {
                Vector2 pos1, pos2;
                pos1 = positions[i].pos;
                pos2 = positions[i+1].pos;

                pos1.x /= Screen.width;
                pos1.y /= Screen.height;

                pos2.x /= Screen.width;
                pos2.y /= Screen.height;

                if (i < cutIndex)
                {
                    GL.Color(Color.red);
                    mat.SetColor("MainColor", Color.red);
                }
                else
                {
                    GL.Color(Color.blue);
                    mat.SetColor("MainColor", Color.blue);
                }

                mat.SetPass(0);

                GL.Begin(GL.LINES);
                GL.Vertex(new Vector3(pos1.x, pos1.y, 0));
                GL.Vertex(new Vector3(pos2.x, pos2.y, 0));
                GL.End();
            }

            GL.PopMatrix();
        }


    /// <summary>
    /// Angle in degrees, from 0 to 360 against +x, of p1 minus p2, i.e. pointing from p2 back to
    /// p1. Vector2.Angle only gives 0 to 180, so the angle is mirrored when p2 lies higher. For
    /// example, p1 (0,0) and p2 (1,1) give 135, then 225.
    /// </summary>
    public float GetAngle(Vector2 p1, Vector2 p2)
        {
            float angle = 0;
            Vector2 diff = p1 - p2;
            diff.Normalize();

            angle = Vector2.Angle(Vector2.right, diff);

            if (p2.y > p1.y)
            {
                angle = 360 - angle;
            }

            return angle;
        }
    public void Clear()
        {
            positions.Clear();
        }
}


public class Player : MonoBehaviour
{
    public Animator characterAnimator;
    public Transform handBone;
    public Transform handControlBone;
    public Transform camTarget;
    /// <summary>
    /// Local offset in hand-bone space, converted with TransformVector each time the ball is placed
    /// in the hand; the resulting height is then raised to at least minY.
    /// </summary>
    public Vector3 positionAdjust;
    public Rigidbody ball;
    private Ball b;
    public float minY;
    public Level level;
    internal bool canShoot = true;
    internal bool hasShooted = false;
    [Range(0,1)]
    public float ptPos = 0;
    private PlayerTouch pt;
    public Material lineMaterial;
    public PlayerCamera playerCamera;
    /// <summary>
    /// Written by PlayerTouch.Stop as the direction of the sideways curve force applied after
    /// release.
    /// </summary>
    public Vector3 afterDir = Vector3.left;
    private float shootTime;
    public Vector2 shootDir = Vector2.up;
    private Vector3 shootDirection = Vector3.back;
    private bool ballReleased = false;
    private float ballReleaseTime;

    public float shootStrength = 1;

    public bool rightHanded = true;


    private float anSpeed = 1;
    private float currentAnSpeed = 1;

    /// <summary>
    /// Range that Shoot maps the swipe's x and y components into; the z of dirMax is used as is.
    /// </summary>
    public Vector3 dirMin = Vector3.forward;
    public Vector3 dirMax = Vector3.forward;

    /// <summary>
    /// Both curves are replaced by PlayerTouch.Stop on each analysed swipe; FixedUpdate evaluates
    /// afterCurveX for curve strength.
    /// </summary>
    public AnimationCurve afterCurveX = AnimationCurve.Linear(0,0,1,0);
    public AnimationCurve afterCurveY = AnimationCurve.Linear(0,0,1,0);

    internal bool ballOnHand = true;

    /// <summary>
    /// PlayerTouch needs the back-reference to write afterDir and the curves and to call Shoot.
    /// </summary>
    void Start()
        {
            pt = new PlayerTouch();
            pt.player = this;

            b = ball.GetComponent<Ball>();
        }

    /// <summary>
    /// Called by PlayerAvatar when the throw animation ends, undoing the speed-up set in Shoot.
    /// </summary>
    public void ShootEnded()
        {
            anSpeed = 1;
            characterAnimator.speed = 1;
        }
    
    /// <summary>
    /// Samples input every physics step unless the level is busy. A mouse press clears old samples.
    /// Holding the button starts tracking if needed and adds the pointer position. Otherwise
    /// samples age, the first touch is sampled if present and a running track is stopped, which
    /// analyses the swipe and may shoot.
    /// </summary>
    void FixedUpdate ()
        {
            if (level.isBussy)
                return;


            if (Input.GetMouseButtonDown(0))
                {
                    pt.Clear();
                }

            if (Input.GetMouseButton(0))
                {
                    if (!pt.running)
                    {
                        pt.Start();
                    }

                    pt.Update(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
                }
            else
                {
                    pt.Update(Vector2.zero, true);

                    if (Input.touchCount>0)
                    { 
                        pt.Update(Input.touches[0].position);
                    }

                    if (pt.running)
                    {
                        pt.Stop();
                    }
                }


            // curve ball
            if (ballReleased && pt.afterLength>0.1f)
                {
                    // Curve force lasts afterLength*2 seconds after release, e.g. 0.3 gives 0.6 s.
                    // Its strength is 50*afterLength scaled by afterCurveX at normalized time, and
                    // it stops once the ball has collided.
                    float dt = Time.time - ballReleaseTime;
                    if (dt < pt.afterLength * 2 && !b.collided)
                    {
                        ball.AddForce( afterDir * afterCurveX.Evaluate( dt / (pt.afterLength*2)) * 50 * pt.afterLength, ForceMode.Force);
                    }
                }

            // While the ball is kinematic and held, it follows the hand every step, kept at or
            // above minY.
            Vector3 posAdjust = handBone.TransformVector(positionAdjust);
            Vector3 hPos = handBone.position + posAdjust;
            if (hPos.y < minY)
            {
                hPos.y = minY;
            }
            
            

            if (ball.isKinematic && ballOnHand)
                {
                    ball.transform.position = hPos;
                }
            else
                {
                    // Three seconds after a shot the round ends. Without a goal, scoreKeeper is
                    // incremented and the miss sound flagged, then samples are cleared and the
                    // ball is reset.
                    if (Time.time - shootTime > 3 && hasShooted)
                        {

                            if (!level.wasGoal)
                            {
                                level.scoreKeeper ++;
                                level.levelAudio.miss = true;
                            }

                            pt.Clear();
                            Reset();
                            level.UpdateScore();
                        }
                }
            
            
        }
    /// <summary>
    /// Re-arms shooting, resets the keeper and goal flag, makes the ball kinematic and places it in
    /// the hand. It is ignored while the level is busy.
    /// </summary>
    public void Reset()
        {

            if (level.isBussy)
                return;


            Debug.Log("Player Reset...");

            Game.currentLevel.uiUpdate = false;

            canShoot = true;
            level.levelAudio.whissle = true;
            level.keeper.isDefending = false;
            level.keeper.DoReset();
            hasShooted = false;
            level.wasGoal = false;
            ball.isKinematic = true;
            
            
            Vector3 ad = handBone.TransformVector(positionAdjust);
            Vector3 hPos = handBone.position + ad;
            if (hPos.y < minY)
            {
                hPos.y = minY;
            }
            ball.transform.position = hPos;
            
            level.UpdateScore();
        }

    /// <summary>
    /// Starts a throw at most once per Reset, because canShoot is restored only there. The 2D swipe
    /// direction becomes a 3D launch direction: x is negated and mapped from -1..1 into
    /// dirMin.x..dirMax.x, y likewise, with z fixed at dirMax.z. Animation speed comes from
    /// shootSpeed mapped from 2..4 to 3..5. The ball stays kinematic until RelaseBall.
    /// </summary>
    public void Shoot()
        {

            if (Game.currentLevel.isBussy)
                return;


            if (!canShoot)
                return;

            canShoot = false;
            ballReleased = false;

            Debug.Log ("Player Shoot");


            level.keeper.DoReset();

            shootTime = Time.time;
            hasShooted = true;

            Vector2 td = pt.shootDirection.normalized;
            Debug.Log("TDir: " + td);
            shootDir = td;
            shootDirection = new Vector3( Misc.MapValue(shootDir.x * -1, -1, 1, dirMin.x, dirMax.x), Misc.MapValue(shootDir.y, -1, 1, dirMin.y, dirMax.y), dirMax.z);

            characterAnimator.SetFloat("DirY", shootDir.y);
            characterAnimator.SetFloat("DirX", rightHanded ? -1 : 1);
            characterAnimator.SetBool("Shoot", true);

            ball.isKinematic = true;

            anSpeed = Misc.MapValue(pt.shootSpeed, 2, 4, 3, 5);

            currentAnSpeed = anSpeed;

            characterAnimator.speed = anSpeed;

            level.UpdateScore();
        }

    /// <summary>
    /// Launches the ball once per shot, since Shoot clears ballReleased. It disables kinematics and
    /// cancels any velocity with an equal and opposite VelocityChange. It then applies an impulse
    /// along shootDirection, sized by shootSpeed mapped from 1..7 to 1.5..4.5 times shootStrength.
    /// A non-zero afterAngle also adds spin: Vector3.back rotated about the up axis by that angle,
    /// times 2000.
    /// </summary>
    public void RelaseBall()
        {
            if (ballReleased)
                return;

            Ball b = ball.GetComponent<Ball>();
            b.keeperHit = false;
            b.collided = false;

            Debug.Log ("Ball Release");
            ballReleased = true;
            ballReleaseTime = Time.time;

            characterAnimator.SetBool("Shoot", false);

            ball.isKinematic = false;

            ball.AddForce(-ball.velocity, ForceMode.VelocityChange);
            Vector3 forceDir = shootDirection * Misc.MapValue(pt.shootSpeed, 1, 7, 1.5f, 4.5f) * shootStrength;

            ball.AddForce( forceDir, ForceMode.Impulse);

            if (pt.afterAngle!=0)
            {
                Vector3 torqueDir = Quaternion.AngleAxis(pt.afterAngle, Vector3.up) * Vector3.back;
                Debug.Log ("Torque: " + torqueDir);
                ball.AddTorque( torqueDir * 2000, ForceMode.Impulse);
            }
        }

    /// <summary>
    /// Handles named animation events. LevelAnimStart marks the level busy and enables the avatar,
    /// StartSwimm marks it busy and puts the ball in the hand, and LevelAnimEnd frees the level and
    /// returns the ball to hand-following.
    /// </summary>
    public void OnAnimationEvent(string name)
        {
            switch (name)
            {
                case "Splash":
                {
                    Ball b = ball.gameObject.GetComponent<Ball>();
                    b.DoSplash();
                }
                break;
                case "LevelAnimStart":
                {
                    level.isBussy = true;

                    characterAnimator.GetComponent<PlayerAvatar>().enabled = true;

                    PlayerAvatar avatar = characterAnimator.GetComponent<PlayerAvatar>();

                    ball.isKinematic = true;
                    // A zero startPosition means no start pose has been recorded yet. The first
                    // run stores the current pose; later runs restore it and put the ball back in
                    // the hand at rest.
                    if (avatar.startPosition != Vector3.zero)
                    {
                        ball.interpolation = RigidbodyInterpolation.None;
                        characterAnimator.transform.position = avatar.startPosition;
                        characterAnimator.transform.rotation = avatar.startRotation;
                        ball.interpolation = RigidbodyInterpolation.None;

                        Vector3 ad = handBone.TransformVector(positionAdjust);
                        Vector3 hPos = handBone.position + ad;
                        if (hPos.y < minY)
                        {
                            hPos.y = minY;
                        }
                        ball.position = hPos;

                        ball.velocity = Vector3.zero;
                        ball.angularVelocity = Vector3.zero;


                        avatar.BallPush("R", 1);
                    }
                    else
                    {
                        avatar.startPosition = avatar.transform.position;
                        avatar.startRotation = avatar.transform.rotation;
                    }

                    characterAnimator.Play("Swimming", 0, 0f);
                    
                    level.UpdateScore();
                }
                break;
                case "LevelAnimEnd":
                {   
                    level.isBussy = false;

                    ball.isKinematic = true;
                    ball.useGravity = true;
                    characterAnimator.GetComponent<PlayerAvatar>().enabled = false;

                    ballOnHand = true;


                    level.UpdateScore();
                }
                break;
                case "StartSwimm":
                {
                    level.isBussy = true;

                    characterAnimator.GetComponent<PlayerAvatar>().BallPush("R", 0.15f);

                    ball.interpolation = RigidbodyInterpolation.None;

                    Vector3 ad = handBone.TransformVector(positionAdjust);
                    Vector3 hPos = handBone.position + ad;
                    if (hPos.y < minY)
                    {
                        hPos.y = minY;
                    }
                    ball.position = hPos;
                    ball.velocity = Vector3.zero;
                    ball.angularVelocity = Vector3.zero;
                }
                break;
            }
        }

    public void AnimEvent(Animator anim, string name)
        {

        }

}

/*
 * Runs the player character's bounce loop on a trampoline, moving a Rigidbody2D by hand instead of
 * letting physics move it. Callers must call UpdateFrame each frame, after Start has found the
 * scene objects it needs. UpdateFrame reads the mouse or first touch to spin the body, applies
 * gravity to verticalVelocity and counts turns. When the body sinks below bouncePosition or enters
 * a "Trampoline" trigger, Bounce checks the landing angle: near upright it sets a new launch speed
 * through CalculateBounceVelocity, otherwise Fail turns the body into a ragdoll. The GameManager
 * is sent rotations, bounces, score clears and approval values throughout.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Trump : MonoBehaviour
{
    public bool autoCorrectOn;
    public bool dontChangeface;
    public TextMesh debugText;
    public GameManager gm;

    Trumpoline trumpoline;
    public ParticleSystem cashParticles;
    public SpeedSwoosh speedSwoosh;
    ScreenShotManager sm;
    TutorialManager tm;
    JumpApproval approvalBar;
    public GameObject mexicanHat;

    [Header("Rotations")]
    float rotationalAccel = 600f;
    float rotationalVelocity;
    public float verticalVelocity;
    float maxRotationalVelocityEasy = 500f;
    float maxRotationalVelocityHard = 550f;
    float maxRotationalVelocity;

    float rotationalFrictionEasy = 1.4f;
    float rotationalFrictionHard = 1.2f;
    float rotationalFriction;

    [Header("Velocities")]
    float maxVerticalVelocity = 1200f;
    /// <summary>
    /// Lowest launch speed, which drops as more turns are made in the current bounce: under 3 turns
    /// gives 11, 3 gives 10, 4 gives 9, 5 gives 8, and 6 or more give 7. CalculateBounceVelocity
    /// uses it as the base speed, and Bounce uses it as a floor before it resets
    /// rotationsThisBounce.
    /// </summary>
    float minVerticalVelocity {
        get {
            if (rotationsThisBounce < 3) {
                return 11f;
            } else if (rotationsThisBounce < 4) {
                return 10f;
            } else if (rotationsThisBounce < 5) {
                return 9f;
            } else if (rotationsThisBounce < 6) {
                return 8f;
            } else {
                return 7f;
            }
        }
    }
    /// <summary>
    /// Downward speed is clamped to at most 75 units per second, in both the normal and the failing
    /// branches of UpdateFrame.
    /// </summary>
    float maxFallVelocity = -75f;

    [Header("Difficulty Scaling")]
    bool difficultyLerp;
    /// <summary>
    /// World y at which difficulty reaches the hard values; set by StartDifficultyLerp.
    /// </summary>
    float distanceToDifficultyLerp;
    /// <summary>
    /// Highest difficulty fraction applied so far, so dropping back down never makes the game
    /// easier again.
    /// </summary>
    float lastDifficultyDistance;

    public bool acceptingInput = true;
    bool debugAlwaysBounce;
    bool debugBackgrounds;

    [Header("Fail Zone")]
    float failBounce = 0.25f;
    /// <summary>
    /// Upward impulse given to each hand on every accepted landing, so the arms swing.
    /// </summary>
    float handLaunchAmount = 25f;

    bool stopApplyingManualForces;
    float horizontalVelocity;
    float horizontalFriction = 1f;
    float failYPosition;
    public bool ragdollOn;

    float gravity = 9.8f;
    /// <summary>
    /// Launch speed added per counted turn: with 2 turns the base is 11 + 2 * 3.3 = 17.6.
    /// </summary>
    float bounceVelocityPerRotation = 3.3f;
    /// <summary>
    /// Multiplies the launch speed after a tilted landing; at 1 it leaves the speed unchanged.
    /// </summary>
    float sketchyLandingPenalty = 1f;
    float velocityLossEachBounceIfNoRotate = 0.7f;
    float verticalVelocityThresholdPercent = 0.25f;
    float ragdollExplodeVelocityThreshold = 400f;
    /// <summary>
    /// Upper limit that CalculateBounceVelocity applies to every launch speed.
    /// </summary>
    float bounceMaxVelocity = 200f;

    /// <summary>
    /// Cooldown in seconds after a bounce. Both the position check in UpdateFrame and the trigger
    /// honour it, so one landing cannot bounce twice.
    /// </summary>
    float errorBounceTimer = 0.1f;

    public bool spinningRight;
    Vector3 startPosition;
    public Rigidbody2D rigid;
    AttachedCamera cam;
    public HingeJoint2D[] ragdolljoints;
    public Collider2D[] limbColliders;

    public Rigidbody2D leftHand;
    public Rigidbody2D rightHand;

    /// <summary>
    /// Counted in UpdateFrame each time the spin passes 270 degrees, and reset to 0 at the end of
    /// every non-ragdoll Bounce.
    /// </summary>
    int rotationsThisBounce;
    /// <summary>
    /// Degrees turned since the last counted turn or bounce; reset at each count, so it only drives
    /// the turn counter.
    /// </summary>
    float degreesRotated;
    /// <summary>
    /// Total accumulated angle passed to MoveRotation each frame; never reset, so it is the body's
    /// actual rotation.
    /// </summary>
    float currentDegreesRotated;
    float previousVerticalVelocity;
    /// <summary>
    /// Stays null until the first bounce sets it, so RecordBounceDistance does nothing before then.
    /// </summary>
    float? bounceDistanceYPrevious;
    /// <summary>
    /// Vertical distance covered since the last bounce while mouse button 0 was held, and while it
    /// was not. Their ratio drives launches after more than ten turns.
    /// </summary>
    float bounceDistanceYHeldDown;
    float bounceDistanceYNotHeldDown;

    Vector3 bouncePosition;
    float curErrorBounceTimer;
    float floorActiveStartTime;

    bool failing;

    public SpriteRenderer headSpriteRenderer;
    public Sprite[] headSprites;
    public Sprite headOnFireSprite;
    bool headOnFire;
    float curHeadOnFireDelay;
    float headOnFireDelay = 1f;
    Color origHeadColor;
    Color burnedHeadColor = Color.black;
    /// <summary>
    /// Spin input is ignored until 0.5 seconds of accepting input have passed.
    /// </summary>
    float startCooldown = 0.5f;

    private bool hasTakenScreenshot;

    public bool isRagdollControl;
    public bool showingSpeedSwoosh;
    
    /// <summary>
    /// Finds scene objects and starts at easy difficulty. Limb colliders stay off until Fail turns
    /// on the ragdoll. gm must be assigned or found here, because its jumpApproval is read at once.
    /// </summary>
    private void Start () {
        bouncePosition = new Vector3(0f, -1.3f, 0f);
        startPosition = transform.position;
        cam = FindObjectOfType<AttachedCamera>();
        rigid = GetComponent<Rigidbody2D>();
        trumpoline = FindObjectOfType<Trumpoline>();
        sm = FindObjectOfType<ScreenShotManager>();
        if (gm == null) {
            gm = FindObjectOfType<GameManager>();
        }
        if (tm == null) {
            tm = FindObjectOfType<TutorialManager>();
        }
        speedSwoosh = FindObjectOfType<SpeedSwoosh>();
        approvalBar = gm.jumpApproval;

        maxRotationalVelocity = maxRotationalVelocityEasy;
        rotationalFriction = rotationalFrictionEasy;

        foreach (var limb in limbColliders) {
            limb.enabled = false;
        }

        SetCashParticles(false);
        SetMexicanHatVisible(false);
    }

    /// <summary>
    /// Only the y of maxLerpPosition is used. For a target of 100, at y 50 the fraction is 0.5,
    /// which gives a rotation cap of 525 and a friction of 1.3. Mathf.Lerp clamps the fraction, so
    /// anything above the target stays at the hard values.
    /// </summary>
    public void StartDifficultyLerp(Vector3 maxLerpPosition) {
        difficultyLerp = true;
        distanceToDifficultyLerp = maxLerpPosition.y;
    }

    private float newVerticalVelocity;
    /// <summary>
    /// Does one frame of movement. While not failing it applies spin, gravity, turn counting and
    /// the floor bounce check. After Fail it keeps the ragdoll falling by hand until HitFloor, then
    /// lets drags push the ragdoll.
    /// </summary>
    public void UpdateFrame () {
        float x_input = 0f;
        float y_input = 0f;

        // The head fades from its saved tint to black over one second. The countdown keeps going
        // below zero, but Color.Lerp clamps, so the head stays black.
        if (headOnFire) {
            headSpriteRenderer.sprite = headOnFireSprite;
            curHeadOnFireDelay -= Time.deltaTime;
            headSpriteRenderer.color = Color.Lerp(burnedHeadColor, origHeadColor, curHeadOnFireDelay / headOnFireDelay);
        }

        if (difficultyLerp) {
            float t = transform.position.y / distanceToDifficultyLerp;

            if (t > lastDifficultyDistance) {
                maxRotationalVelocity = Mathf.Lerp(maxRotationalVelocityEasy, maxRotationalVelocityHard, t);
                rotationalFriction = Mathf.Lerp(rotationalFrictionEasy, rotationalFrictionHard, t);
                lastDifficultyDistance = t;
            }
        }

        if (!failing) {
            // Holding input speeds the spin in the spinningRight direction at 600 deg/s², up to
            // maxRotationalVelocity. On release the spin slows at 600 * friction without crossing
            // zero: at easy friction 1.4 that is 840 deg/s², so a spin of 500 stops in about 0.6
            // s. If Bounce just flipped spinningRight against the current spin, releasing zeroes
            // it at once.
            if (UpdateInput(ref x_input, ref y_input) && acceptingInput) {
                if (startCooldown <= 0) {
                    if (spinningRight) {
                        rotationalVelocity += rotationalAccel * Time.deltaTime;
                        rotationalVelocity = Mathf.Min(rotationalVelocity, (maxRotationalVelocity));
                    } else {
                        rotationalVelocity -= rotationalAccel * Time.deltaTime;
                        rotationalVelocity = Mathf.Max(rotationalVelocity, -(maxRotationalVelocity));
                    }
                }
            } else {
                if (spinningRight) {
                    rotationalVelocity -= rotationalAccel * rotationalFriction * Time.deltaTime;
                    if (rotationalVelocity < 0) {
                        rotationalVelocity = 0;
                    }
                } else {
                    rotationalVelocity += rotationalAccel * rotationalFriction * Time.deltaTime;
                    if (rotationalVelocity > 0) {
                        rotationalVelocity = 0;
                    }
                }
            }

            // The cooldown runs only while input is accepted, so a paused start does not use it
            // up.
            if (acceptingInput && startCooldown >= 0) {
                startCooldown -= Time.deltaTime;
            }

            RecordBounceDistance();

            // Clearing physics velocity each frame lets only MovePosition and MoveRotation move
            // the body, so no momentum builds up in the physics engine.
            rigid.velocity = Vector2.zero;
            rigid.angularVelocity = 0f;

            verticalVelocity -= gravity * Time.deltaTime;
            verticalVelocity = Mathf.Min(verticalVelocity, maxVerticalVelocity);

            if (showingSpeedSwoosh) {
                speedSwoosh.UpdateSwoosh(verticalVelocity);
            }

            // Debug mode holds the body rising at 30 once it is above y 10.
            if (debugBackgrounds) {
                if (rigid.transform.position.y > 10f) {
                    verticalVelocity = 30f;
                }
            }

            if (verticalVelocity < maxFallVelocity) {
                verticalVelocity = maxFallVelocity;
            }

            currentDegreesRotated += rotationalVelocity * Time.deltaTime;
            degreesRotated += rotationalVelocity * Time.deltaTime;

            rigid.MovePosition(transform.position + new Vector3(0f, verticalVelocity, 0f) * Time.deltaTime);
            rigid.MoveRotation(currentDegreesRotated);

            // A turn counts at three quarters of a rotation in either direction. degreesRotated
            // then restarts, so the next count needs another 270 degrees.
            if (Mathf.Abs(degreesRotated) > 270f) {
                GameStateManager.MarkHasRotatedThisSession();
                rotationsThisBounce++;
                degreesRotated = 0f;
                gm.AddRotations(1, rotationsThisBounce);
            }

            // Fallback to the trigger. Once below bouncePosition and off cooldown, Bounce runs
            // first, so it judges the landing rotation. The body is then placed 1 unit above
            // bouncePosition (y -0.3) so it does not stay beneath it, and the velocity it had is
            // put back afterwards.
            if (curErrorBounceTimer > 0f) {
                curErrorBounceTimer -= Time.deltaTime;
            } else {
                if (bouncePosition.y > transform.position.y) {
                    Bounce();
                    Vector3 v = rigid.velocity;
                    rigid.position = bouncePosition + Vector3.up;
                    rigid.velocity = v;
                    curErrorBounceTimer = errorBounceTimer;
                }
            }
        } else {
            // Until HitFloor sets stopApplyingManualForces, the ragdoll still falls by hand with
            // the sideways drift chosen in Fail. MoveRotation is no longer called, so physics now
            // owns the rotation.
            if (!stopApplyingManualForces) {
                rigid.velocity = Vector2.zero;
                rigid.angularVelocity = 0f;

                verticalVelocity -= gravity * Time.deltaTime;
                verticalVelocity = Mathf.Min(verticalVelocity, maxVerticalVelocity);

                if (verticalVelocity < maxFallVelocity) {
                    verticalVelocity = maxFallVelocity;
                }

                currentDegreesRotated += rotationalVelocity * Time.deltaTime;

                rigid.MovePosition(transform.position + new Vector3(horizontalVelocity, verticalVelocity, 0f) * Time.deltaTime);
            } else {
				if (UpdateInput(ref x_input, ref y_input)) {
					// Only touches above the bottom 20% of the screen push the ragdoll: 800 units
					// of force along the unit direction toward the touch's world point.
					// isRagdollControl is cleared only on release.
					if (y_input > Camera.main.pixelHeight * 0.2f) { 
						Vector3 worldInput = Camera.main.ScreenToWorldPoint(new Vector3(x_input, y_input, transform.position.z));
						Vector3 dir = worldInput - transform.position;
						dir.Normalize();

						rigid.AddForce(new Vector2(dir.x, dir.y)*800f);
                        isRagdollControl = true;
					}
				} else {
					isRagdollControl = false;
				}
            }
        }
    }

    public void SetMexicanHatVisible(bool visible) {
        mexicanHat.SetActive(visible);
    }

    public void SetCashParticles(bool isOn) {
        cashParticles.gameObject.SetActive(false);
    }

    public void SetHeadOnFire() {
        headOnFire = true;
        // Saves the head tint before burning; UpdateFrame shows the fire and darkens the head.
        origHeadColor = headSpriteRenderer.color;
        curHeadOnFireDelay = headOnFireDelay;
    }

    /// <summary>
    /// Floor contacts go to HitFloor, which does nothing until after Fail. Trampoline contacts
    /// share the bounce cooldown with the position check in UpdateFrame.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other) {
        switch (other.gameObject.tag) {
            case "Floor":
                HitFloor();
                break;
            case "Trampoline":
                if (curErrorBounceTimer <= 0) {
                    Bounce();
                    curErrorBounceTimer = errorBounceTimer;
                }
                break;
        }
    }

    /// <summary>
    /// Acts only while failing, and only more than 0.2 s after Fail set floorActiveStartTime. The
    /// ragdoll's manual motion then stops, and a single screenshot is requested for the whole fall.
    /// </summary>
    public void HitFloor() {
        if (failing) {
            if (Time.time - floorActiveStartTime > 0.2f) {
                stopApplyingManualForces = true;
                rigid.velocity = Vector2.zero;
                rigid.angularVelocity = 0f;

                if (!hasTakenScreenshot) {
                    sm.TakeScreenshot(2f, false, false);
                    hasTakenScreenshot = true;
                }
            }
        }
    }

    /// <summary>
    /// Adds this frame's absolute y change to the held or released total. For example, a fall from
    /// 5.0 to 4.8 with the button down adds 0.2 to bounceDistanceYHeldDown.
    /// </summary>
    void RecordBounceDistance() {
        if (!bounceDistanceYPrevious.HasValue) {
            return;
        }

        float currentY = transform.position.y;
        var distanceY = Mathf.Abs(currentY - bounceDistanceYPrevious.Value);
        bounceDistanceYPrevious = currentY;

        if (Input.GetMouseButton(0)) {
            bounceDistanceYHeldDown += distanceY;
        } else {
            bounceDistanceYNotHeldDown += distanceY;
        }
    }

    /// <summary>
    /// Picks a band from the previous speed (up to 50, 60, 70, or above) and then a step from the
    /// share of the descent held down. At 50% or less the speed always drops, with the largest drop
    /// (−40) above 70. Example: previous 55 with 82% held falls in the second band and gives 55 +
    /// 5.5 = 60.5. In that band exactly 0.8 goes to +5.5, because that one test is strict.
    /// </summary>
    float VelocityBasedOnPercentHeldDown(float previousVelocity, float percentHeldDown) {
        float newVelocity;

        if (previousVelocity <= 50f) {
            if (percentHeldDown <= 0.5f) {
                newVelocity = previousVerticalVelocity - 12.5f;
            } else if (percentHeldDown <= 0.6f) {
                newVelocity = previousVerticalVelocity - 7.5f;
            } else if (percentHeldDown <= 0.7f) {
                newVelocity = previousVerticalVelocity + 2f;
            } else if (percentHeldDown <= 0.75f) {
                newVelocity = previousVerticalVelocity + 4f;
            } else if (percentHeldDown <= 0.8f) {
                newVelocity = previousVerticalVelocity + 5.5f;
            } else if (percentHeldDown <= 0.85f) {
                newVelocity = previousVerticalVelocity + 7f;
            } else if (percentHeldDown <= 0.9f) {
                newVelocity = previousVerticalVelocity + 8f;
            } else {
                newVelocity = previousVerticalVelocity + 12f;
            }
        } else if (previousVelocity <= 60f) {
            if (percentHeldDown <= 0.5f) {
                newVelocity = previousVerticalVelocity - 12.5f;
            } else if (percentHeldDown <= 0.6f) {
                newVelocity = previousVerticalVelocity - 4f;
            } else if (percentHeldDown <= 0.7f) {
                newVelocity = previousVerticalVelocity + 3f;
            } else if (percentHeldDown < 0.8f) {
                newVelocity = previousVerticalVelocity + 4f;
            } else if (percentHeldDown <= 0.85f) {
                newVelocity = previousVerticalVelocity + 5.5f;
            } else if (percentHeldDown <= 0.9f) {
                newVelocity = previousVerticalVelocity + 7f;
            } else if (percentHeldDown <= 0.95f) {
                newVelocity = previousVerticalVelocity + 9f;
            } else {
                newVelocity = previousVerticalVelocity + 12f;
            }
        } else if (previousVelocity <= 70f) {
            if (percentHeldDown <= 0.5f) {
                newVelocity = previousVerticalVelocity - 25f;
            } else if (percentHeldDown <= 0.6f) {
                newVelocity = previousVerticalVelocity - 20f;
            } else if (percentHeldDown <= 0.7f) {
                newVelocity = previousVerticalVelocity;
            } else if (percentHeldDown <= 0.75f) {
                newVelocity = previousVerticalVelocity + 2f;
            } else if (percentHeldDown <= 0.8f) {
                newVelocity = previousVerticalVelocity + 3f;
            } else if (percentHeldDown <= 0.85f) {
                newVelocity = previousVerticalVelocity + 4.5f;
            } else if (percentHeldDown <= 0.9f) {
                newVelocity = previousVerticalVelocity + 6.6f;
            } else if (percentHeldDown <= 0.95f) {
                newVelocity = previousVerticalVelocity + 9f;
            } else {
                newVelocity = previousVerticalVelocity + 12f;
            }
        } else {
            if (percentHeldDown <= 0.5f) {
                newVelocity = previousVerticalVelocity - 40f;
            } else if (percentHeldDown <= 0.6f) {
                newVelocity = previousVerticalVelocity - 30f;
            } else if (percentHeldDown <= 0.7f) {
                newVelocity = previousVerticalVelocity;
            } else if (percentHeldDown <= 0.75f) {
                newVelocity = previousVerticalVelocity + 2f;
            } else if (percentHeldDown <= 0.8f) {
                newVelocity = previousVerticalVelocity + 3f;
            } else if (percentHeldDown <= 0.85f) {
                newVelocity = previousVerticalVelocity + 4.3f;
            } else if (percentHeldDown <= 0.9f) {
                newVelocity = previousVerticalVelocity + 6.6f;
            } else if (percentHeldDown <= 0.95f) {
                newVelocity = previousVerticalVelocity + 9f;
            } else {
                newVelocity = previousVerticalVelocity + 12f;
            }
        }

        return newVelocity;
    }

    /// <summary>
    /// For ten turns or fewer, speed is minVerticalVelocity + 3.3 per turn. With 4 turns that is 9
    /// + 13.2 = 22.2. If the previous launch was 30, a height loss is reported, and since 22.2 &lt;
    /// 25 the approval is 0.05–0.19 (Random.Range with ints excludes the top). Above ten turns, the
    /// share of the descent spent holding the button sets the speed instead. Both paths store the
    /// result and restart the distance tracking from the current y.
    /// </summary>
    float CalculateBounceVelocity (BounceType bounceType) {
        float velocity = minVerticalVelocity + bounceVelocityPerRotation * rotationsThisBounce;

        showingSpeedSwoosh = false;

        if (rotationsThisBounce <= 10) {
            velocity = minVerticalVelocity + bounceVelocityPerRotation * rotationsThisBounce;

            if (previousVerticalVelocity > velocity) { 
                gm.ReportHeightLoss();
                if (rotationsThisBounce == 0) {
                    gm.ShowJumpApproval(.05f);
                } else if (velocity < previousVerticalVelocity - 5f) {
                    gm.ShowJumpApproval(Random.Range(5, 20) / 100f);
                } else {
                    gm.ShowJumpApproval(Random.Range(20, 50) / 100f);
                }
            } else {
                if (rotationsThisBounce == 0) {
                    gm.ShowJumpApproval(.05f);
                } else if (bounceType == BounceType.Feet) {
                    gm.ShowJumpApproval(Random.Range(80, 100) / 100f);
					showingSpeedSwoosh = true;
                } else {
                    gm.ShowJumpApproval(Random.Range(70, 80) / 100f);
                }
            }
            previousVerticalVelocity = velocity;
            bounceDistanceYPrevious = transform.position.y;
            bounceDistanceYHeldDown = 0f;
            bounceDistanceYNotHeldDown = 0f;
        } else {
            // Fraction of the vertical path since the last bounce covered with the button held.
            // For example, 8 held and 2 released gives 0.8.
            var bounceDistancePercentHeldDown = bounceDistanceYHeldDown / (bounceDistanceYHeldDown + bounceDistanceYNotHeldDown);

            velocity = VelocityBasedOnPercentHeldDown(previousVerticalVelocity, bounceDistancePercentHeldDown);
            gm.ShowJumpApproval(bounceDistancePercentHeldDown);

            if (previousVerticalVelocity > velocity) {
                gm.ReportHeightLoss();
            } else {
                Debug.Log("Not 222 losing height from prev:" + previousVerticalVelocity + " curr:" + velocity);
                if (bounceDistancePercentHeldDown > 0.9f) {
                    gm.ReportHeightGain(bounceDistancePercentHeldDown);
                }
            }

            previousVerticalVelocity = velocity;
            bounceDistanceYPrevious = transform.position.y;
            bounceDistanceYHeldDown = 0f;
            bounceDistanceYNotHeldDown = 0f;
        }

        if (!showingSpeedSwoosh) {
            speedSwoosh.HideSpeedSwoosh();
        }

        velocity = Mathf.Min(velocity, (bounceMaxVelocity));

        return velocity;
    }

    void ShowDebugText(string text) {
        if (debugText != null) {
            if (debugText.gameObject.activeSelf) {
                debugText.text = text;
            }
        }
    }

    /// <summary>
    /// Does nothing once the ragdoll is on. eulerAngles.z is in [0, 360): within 10° of upright is
    /// a clean landing, 10–40° or 320–350° is a tilted landing, and anything else calls Fail. A
    /// clean landing with no turns still launches, but reports height loss and clears the score.
    /// </summary>
    void Bounce() {
        if (!ragdollOn) {
            float angleNormalized = transform.localRotation.eulerAngles.z;
            
            if (!dontChangeface) {
                headSpriteRenderer.sprite = headSprites[Random.Range(0, headSprites.Length)];
            }

            if (angleNormalized < 10f || angleNormalized > 350f || debugAlwaysBounce) {
                GameStateManager.TrackSuccessfulRotations(rotationsThisBounce);
                // Only a rightward spin faster than half the cap flips the direction after
                // landing.
                if (rotationalVelocity > maxRotationalVelocity * 0.5f) {
                    spinningRight = !spinningRight;
                }

                if (rotationsThisBounce > 0) {
                    verticalVelocity = CalculateBounceVelocity(BounceType.Feet);
                    trumpoline.StartBouncing(true);
                    gm.AddBounce(1);
                } else {
                    gm.ReportHeightLoss();
                    verticalVelocity = CalculateBounceVelocity(BounceType.SketchyFeet);
                    trumpoline.StartBouncing();
                    gm.ClearScore();
                    gm.AddBounce(1);
                }

                if (leftHand != null) {
                    leftHand.AddForce(Vector2.up * handLaunchAmount, ForceMode2D.Impulse);
                }

                if (rightHand != null) {
                    rightHand.AddForce(Vector2.up * handLaunchAmount, ForceMode2D.Impulse);
                }
            } else if ((angleNormalized >= 10f && angleNormalized < 40f) || (angleNormalized >= 320f && angleNormalized < 350f) || debugAlwaysBounce) {
                GameStateManager.TrackSuccessfulRotations(rotationsThisBounce);
                if (rotationalVelocity > maxRotationalVelocity * 0.5f) {
                    // With a fast rightward spin, the new direction follows the tilt: true for
                    // 10–40°, false for 320–350°.
                    spinningRight = (angleNormalized >= 10f && angleNormalized < 40f);
                }

                if (rotationsThisBounce > 0) {
                    verticalVelocity = CalculateBounceVelocity(BounceType.Feet);
                    trumpoline.StartBouncing(true);
                    gm.ClearScore();
                    gm.AddBounce(1);
                } else {
                    verticalVelocity = CalculateBounceVelocity(BounceType.SketchyFeet);
                    trumpoline.StartBouncing();
                    gm.ClearScore();
                    gm.AddBounce(1);
                }

                verticalVelocity *= sketchyLandingPenalty;

                if (leftHand != null) {
                    leftHand.AddForce(Vector2.up * handLaunchAmount, ForceMode2D.Impulse);
                }

                if (rightHand != null) {
                    rightHand.AddForce(Vector2.up * handLaunchAmount, ForceMode2D.Impulse);
                }
            } else {
                SetCashParticles(false);

                // Fail explodes the ragdoll when the landing speed's magnitude is above 400.
                if (Mathf.Abs(verticalVelocity) > ragdollExplodeVelocityThreshold) {
                    Fail(true);
                } else {
                    Fail(false);
                }

                trumpoline.StartBouncing(true);
                
                gm.ShowJumpApproval(Random.Range(1, 10) / 100f);
            }

            // A failed landing keeps the launch that Fail chose instead of being raised to the
            // minimum.
            if (!failing) {
                verticalVelocity = Mathf.Max(verticalVelocity, minVerticalVelocity);
            }
            // The turn counters reset on every landing, including failed ones.
            rotationsThisBounce = 0;
            degreesRotated = 0;
        }
    }

    /// <summary>
    /// Hands the body to physics: it becomes non-kinematic with no constraints, joint limits are
    /// lifted and limb colliders are turned on. It then sets a death bounce from the landing speed
    /// bands. For example, |v| 35 gives 8, which is scaled by a random 0.2–1.2 and floored at 4, so
    /// 8 * 0.3 = 2.4 becomes 4. The sideways push goes left when the angle is below 180.
    /// </summary>
    public void Fail(bool explodeRagdoll = false) {
        acceptingInput = false;
        approvalBar.HideApprovalBarImmediately();
        cam.EndGameInit();
        gm.updatingBackgrounds = false;
        rigid.constraints = RigidbodyConstraints2D.None;
        rigid.isKinematic = false;

        gameObject.layer = LayerMask.NameToLayer("TrumpLimbs");
        ragdollOn = true;
        foreach (var joint in ragdolljoints) {
            joint.useLimits = false;
        }
        foreach (var limb in limbColliders) {
            limb.enabled = true;
        }

        // Must be set before UpdateFrame's next call so it switches to the failing branch, and
        // before Bounce's minimum-speed clamp runs.
        failing = true;

        if (explodeRagdoll) {
            Explode ();
        }

        if (!FellOnHead()) {
            gm.EndGame (false);
            floorActiveStartTime = Time.time;
            horizontalVelocity = 3f;
            newVerticalVelocity = 5f;
            // Takes the magnitude, so a downward landing speed still selects the bands below.
            verticalVelocity = Mathf.Abs (verticalVelocity);
            float rotation = transform.localRotation.eulerAngles.z;
            Debug.Log("ON DEATH BOUNCE VERTICAL VELOCITY = " + verticalVelocity);
            if (verticalVelocity > 50f) {
                newVerticalVelocity = 12f;
                horizontalVelocity = 12f;
            } else if (verticalVelocity > 30f) {
                newVerticalVelocity = 8f;
                horizontalVelocity = 8f;
            } else if (verticalVelocity > 20f) {
                newVerticalVelocity = 7f;
                horizontalVelocity = 7f;
            }else {
                newVerticalVelocity = 5f;
                horizontalVelocity = 5f;
            }

            newVerticalVelocity *= Random.Range(0.2f, 1.2f);
            horizontalVelocity *= Random.Range(0.2f, 1.2f);
            newVerticalVelocity = Mathf.Max(4f, newVerticalVelocity);
            horizontalVelocity = Mathf.Max(4f, horizontalVelocity);

            if (rotation < 180f) {
                horizontalVelocity = -horizontalVelocity;
            }

            verticalVelocity = newVerticalVelocity;
            trumpoline.StartBouncing(true);
        } else {
            stopApplyingManualForces = true;
            gm.EndGame (true);
        }
    }

    public bool FellOnHead(){
        return false;
    }

    /// <summary>
    /// Turns off every joint so the limbs come apart, zeroes each limb's velocity and then turns
    /// off the limb colliders that Fail had just turned on.
    /// </summary>
    void Explode() {
        foreach (var joint in ragdolljoints) {
            joint.enabled = false;
        }

        foreach (var limb in limbColliders) {
            var rig = limb.gameObject.GetComponent<Rigidbody2D>();
            if (rig != null) {
                rig.velocity = Vector2.zero;
            }
            limb.enabled = false;
        }
    }

    /// <summary>
    /// Mouse button 0 takes priority over touches, and only the first touch is read. With no input
    /// it returns false, zeroes x_input and leaves y_input unchanged, so callers start both at 0.
    /// </summary>
    bool UpdateInput(ref float x_input, ref float y_input)
    {
        Vector2 input = Vector2.zero;
        bool touchDown = false;

        if (Input.GetMouseButton(0)) {
            touchDown = true;
            input = Input.mousePosition;
        }
        else if (Input.touches.Length != 0) {
            touchDown = true;
            input = Input.touches[0].position;
        }

        x_input = 0f;

        if (touchDown) {
            x_input = input.x;
            y_input = input.y;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Turns off the debug bounce and debug background modes, and auto-correct.
    /// </summary>
    public void turnOffDebugSettings(){
        debugAlwaysBounce = false;
        debugBackgrounds = false;
        autoCorrectOn = false;
    }
}

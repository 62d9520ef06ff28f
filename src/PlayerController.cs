/*
 * Drives a sliding, flipping player. Update reads the mouse for in-air rotation, gliding and
 * jumping off the floor. FixedUpdate counts rotation toward backflips and tilts the body toward
 * the ground below. The collision callbacks track floor contact and push the body along slopes.
 * Landing after a backflip starts a timed speed boost and refills the glide bar, a UI slider whose
 * value is the glide fuel. KillPlayer and Win set isDead and hasWon, which stop all of this and
 * are also read by the camera and background scripts.
 */
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [Header("Scene Refs")]
    public GameObject playerSprite;
    public GameObject UIGlideBar;
    public GameObject UIMenu;

    public float rotationSpeed = 266f;
    public float airCorrectionRotationSpeed = 50f;
    [Header("Forces")]
    public float jumpForceMagnitude;
    public float glideForceMagnitude;
    public float downwardForce;
    public float speedBoostForce;
    public float minimumSpeedBoostForce;

    /// <summary>
    /// Slider units drained per second while gliding, since it is scaled by Time.deltaTime.
    /// </summary>
    public float glideUsagePerTick = 50f;
    public float backflipBoostDuration;
    public float backflipGlideGain;
    public float minimumSpeed;

    public Color glideScarfColor;

    [Header("Debug")]
    public bool enable_Debug_ManualBoosting;
    public bool isDead = false;
    public bool hasWon = false;
    [SerializeField] bool touchingFloor = false;
    /// <summary>
    /// Last sampled z euler angle, used as the baseline for the next rotation increment in
    /// FixedUpdate.
    /// </summary>
    [SerializeField] float zRotation;
    /// <summary>
    /// Degrees rotated during the current airtime; reaching 180 counts a backflip and subtracts
    /// 360, so each further flip needs another full turn.
    /// </summary>
    [SerializeField] float totalZRotation;
    [SerializeField] bool hasFlipped;
    [SerializeField] bool isBoosting;
    [SerializeField] float currentSpeed = 0f;
    /// <summary>
    /// Inspector glide force saved in Start, because GlideForceRampUp overwrites
    /// glideForceMagnitude.
    /// </summary>
    float fullGlideForce;

    // Component Refs
    private Transform transform;
    private Rigidbody2D rb;

    void Awake()
    {
        transform = GetComponent<Transform>();
        rb = GetComponent<Rigidbody2D>();
    }

    void Start()
    {
        zRotation = transform.eulerAngles.z;
        fullGlideForce = glideForceMagnitude;
    }

    // Controls body rotation and jumping
    void Update()
    {
        if (isDead || hasWon)
        {
            return;
        }

        // In air
        if (!touchingFloor)
        {
            if (Input.GetMouseButton(0))
            {
                transform.Rotate(new Vector3(0, 0, rotationSpeed * Time.deltaTime));
            }
            if (Input.GetMouseButtonDown(1))
            {
                // The bar fades in immediately even when it has no fuel, so an empty bar is still
                // shown.
                StartCoroutine(ShowGlideBar(true, 0));
                if (UIGlideBar.GetComponent<Slider>().value > 0)
                {
                    // Ramping from -2 makes the first frames of a glide push slightly downward
                    // before lift builds to full force.
                    StartCoroutine(GlideForceRampUp(-2, fullGlideForce));
                    playerSprite.GetComponent<TrailRenderer>().startColor = glideScarfColor;
                    playerSprite.GetComponent<TrailRenderer>().endColor = glideScarfColor;
                }
            }
            if (Input.GetMouseButton(1))
            {
                if(UIGlideBar.GetComponent<Slider>().value > 0)
                {
                    // Lift and drain are both per second; with usage 50, a slider holding 100
                    // lasts two seconds of gliding.
                    rb.AddForce(Vector3.up * (glideForceMagnitude * Time.deltaTime));
                    UIGlideBar.GetComponent<Slider>().value -= (glideUsagePerTick * Time.deltaTime);
                }
                else
                {
                    // Out of fuel while still holding the button, so the glide scarf colour is
                    // dropped.
                    playerSprite.GetComponent<TrailRenderer>().startColor = Color.white;
                    playerSprite.GetComponent<TrailRenderer>().endColor = Color.white;
                }
            }
        }
        else // Touching floor
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Jumps along the body's current up, so the direction follows the slope's tilt.
                rb.AddForce(transform.up * jumpForceMagnitude);
            }
        }

        // Always
        if(Input.GetMouseButtonUp(1))
        {
            // The fade-out starts after one second, and ShowGlideBar cancels it if the button is
            // held again by then.
            StartCoroutine(ShowGlideBar(false, 1));
            playerSprite.GetComponent<TrailRenderer>().startColor = Color.white;
            playerSprite.GetComponent<TrailRenderer>().endColor = Color.white;
        }
    }

    void FixedUpdate()
    {
        if(isDead || hasWon)
        {
            return;
        }

        // In air
        if (!touchingFloor)
        {
            if (Input.GetMouseButton(0))
            {
                // Counts only forward steps from a positive baseline: 350 to 355 adds 5, but
                // wrapping from 359 to 2, or starting at exactly 0, adds nothing.
                if (transform.eulerAngles.z > zRotation && zRotation > 0)
                {
                    totalZRotation += Mathf.Abs(transform.eulerAngles.z - zRotation);
                }

                if(totalZRotation >= 180)
                {
                    BackFlipDetected();
                    totalZRotation -= 360;
                }
                
                zRotation = transform.eulerAngles.z;
            }

            if (!Input.GetMouseButton(0))
            {
                // When left is released, looks straight down up to 100 units for ground to align
                // with.
                RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector3.up, 100f);

                // Normal and body up are rounded to one decimal, and correction runs only when
                // both x and y differ; it turns negative z if the normal's x is at least the up's
                // x, otherwise positive.
                if (hit.collider && hit.collider.CompareTag("Floor"))
                {
                    // If not already facing the surface normal
                    if(Mathf.Round(hit.normal.x * 10)/10 != Mathf.Round(transform.up.x * 10)/10 && Mathf.Round(hit.normal.y * 10) / 10 != Mathf.Round(transform.up.y * 10) / 10)
                    {
                        // Clockwise
                        if(Mathf.Round(hit.normal.x * 10) / 10 >= Mathf.Round(transform.up.x * 10) / 10)
                            transform.Rotate(new Vector3(0, 0, -airCorrectionRotationSpeed * Time.deltaTime));
                        else
                            transform.Rotate(new Vector3(0, 0, airCorrectionRotationSpeed * Time.deltaTime));

                    }
                    
                }
            }
        }

        
        
    }

    // Triggers when first colliding with a collider
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (isDead || hasWon)
        {
            return;
        }

        if (collision.gameObject.CompareTag("Floor"))
        {
            touchingFloor = true;

            if (hasFlipped)
            {
                // A flip detected in the air pays out on landing with a boost and
                // backflipGlideGain more fuel; clearing hasFlipped makes each flip pay out once.
                StartCoroutine(BoostTimer(backflipBoostDuration));
                StartCoroutine(ChangeGlideAmount(UIGlideBar.GetComponent<Slider>().value + backflipGlideGain));
            }
            hasFlipped = false;
        }
        
    }

    // Triggers every frame colliding with a collider
    void OnCollisionStay2D(Collision2D collision)
    {
        if (isDead || hasWon)
        {
            return;
        }

        if (collision.gameObject.CompareTag("Floor"))
        {
            currentSpeed = rb.velocity.magnitude;

            // Prevents falling down slopes faster than was jumped up with
            if (!Input.GetMouseButton(0))
            {
                // While left is not held, pushes into the surface along the reversed contact
                // normal, keeping the body pressed to downhill slopes.
                rb.AddForce(-(collision.GetContact(0).normal) * downwardForce * Time.deltaTime);
            }

            // Slide down incredibly steep slopes if not holding mouse down and going too slow
            if(rb.velocity.magnitude < minimumSpeed && !Input.GetMouseButton(0))
            {
                // (normal.y, -normal.x) is the normal turned 90 degrees clockwise, along the
                // surface toward +x; a flat floor with normal (0,1) gives (1,0).
                Vector2 slideForceDirection = new Vector2(collision.GetContact(0).normal.y, -collision.GetContact(0).normal.x);
                rb.AddForce(slideForceDirection * minimumSpeedBoostForce * Time.deltaTime);

            }

            // boosting
            if (isBoosting)
            {
                // Same surface direction as the slide force, applied for as long as BoostTimer
                // keeps isBoosting set.
                Vector2 slopeForceDirection = new Vector2(collision.GetContact(0).normal.y, -collision.GetContact(0).normal.x);
                rb.AddForce(slopeForceDirection * speedBoostForce * Time.deltaTime);
            }

            // debug boosting when holding right click
            if (Input.GetMouseButton(1) && enable_Debug_ManualBoosting)
            {
                Vector2 slopeForceDirection = new Vector2(collision.GetContact(0).normal.y, -collision.GetContact(0).normal.x);
                rb.AddForce(slopeForceDirection * speedBoostForce * Time.deltaTime);
            }
        }
    }

    // Triggers when first collider leaves another collider
    void OnCollisionExit2D(Collision2D collision)
    {
        if (isDead || hasWon)
        {
            return;
        }

        if (collision.gameObject.CompareTag("Floor"))
        {
            // Resets the flip count and baseline so only rotation during this airtime counts
            // toward a backflip.
            touchingFloor = false;
            totalZRotation = 0;
            zRotation = transform.eulerAngles.z;
        }
    }

    public void BackFlipDetected()
    {
        hasFlipped = true;
        Debug.Log("Backflipped.");
    }

    public IEnumerator BoostTimer(float duration)
    {
        isBoosting = true;
        // The first ParticleSystem on this object or its children serves as the boost effect.
        ParticleSystem particle = GetComponentInChildren<ParticleSystem>();
        particle.Play();
        yield return new WaitForSeconds(duration);
        particle.Stop();
        isBoosting = false;
    }

    public IEnumerator GlideForceRampUp(float from, float to)
    {
        float timer = 0;
        float duration = 0.3f;

        while(timer < duration)
        {
            // Linear blend over 0.3 seconds; from -2 to 100, at 0.15 seconds the force is -2 + 0.5
            // × 102 = 49.
            glideForceMagnitude = Mathf.Lerp(from, to, timer / duration);
            timer += Time.deltaTime;
            Debug.Log(glideForceMagnitude);
            yield return null;
        }
        // Sets the exact target, since the loop exits before timer / duration reaches 1.
        glideForceMagnitude = to;
    }

    

    public IEnumerator ChangeGlideAmount(float newValue)
    {
        StartCoroutine(ShowGlideBar(true, 0));
        // Raises the slider by 0.1 per frame up to newValue, so a gain of 0.5 takes about five
        // frames; the Slider clamps values above its maximum.
        for (float i = UIGlideBar.GetComponent<Slider>().value + 0.1f; i <= newValue; i+=0.1f)
        {
            UIGlideBar.GetComponent<Slider>().value += 0.1f;
            yield return null;
        }
        // Fades the bar out two seconds after the refill.
        StartCoroutine(ShowGlideBar(false, 2));
    }

    public IEnumerator ShowGlideBar(bool state, float waitFor)
    {
        // The delay before acting lets a later right-button hold cancel a pending fade-out.
        yield return new WaitForSeconds(waitFor);

        //Prevent ghost fade out if start glide and player fast enough to re-chain everything
        if(Input.GetMouseButton(1) && !state) 
        {
            yield break;
        }

        if(state)
        {
            float alpha = UIGlideBar.GetComponent<CanvasGroup>().alpha;

            // Fades from the current alpha in steps of 0.01 per frame, so a full fade from 0 takes
            // about 100 frames regardless of frame rate.
            while (alpha <= 1)
            {
                UIGlideBar.GetComponent<CanvasGroup>().alpha = alpha;
                yield return null;
                alpha += 0.01f;
            }
        }
        else
        {
            float alpha = UIGlideBar.GetComponent<CanvasGroup>().alpha;
            while (alpha >= 0)
            {
                UIGlideBar.GetComponent<CanvasGroup>().alpha = alpha;
                yield return null;
                alpha -= 0.01f;
            }
        }
    }

    public void KillPlayer()
    {
        isBoosting = false;
        isDead = true;
        // Detaching the sprite and giving it its own rigidbody lets it fall apart from the stopped
        // player body.
        playerSprite.transform.SetParent(null);
        playerSprite.AddComponent<Rigidbody2D>();
        UIMenu.SetActive(true);
        UIMenu.transform.GetChild(0).GetComponent<Text>().text = "You Died";
    }

    public void Win()
    {
        // Stops this class's input and collision handling and the background scrolling; the camera
        // checks only isDead, so it keeps following.
        hasWon = true;
        UIMenu.SetActive(true);
        UIMenu.transform.GetChild(0).GetComponent<Text>().text = "YOU WIN!";
    }

    public void ReloadScene()
    {
        // Restarts the level by reloading the active scene by name.
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}

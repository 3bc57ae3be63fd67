using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SimpleCharacterControl : MonoBehaviour
{
    [SerializeField] private float m_moveSpeed = 2f; // How fast does the character move forwards
    [SerializeField] private float m_turnSpeed = 200f;   // How fast the character should turn left & right
    [SerializeField] private float m_interpolation = 8;  // How quickly should the character be able to change speed
    [SerializeField] private Animator m_animator;
    [SerializeField] private Rigidbody m_rigidBody;
    [SerializeField] float m_runScale = 1.33f;  // A value to multiply the move speed when running
    [SerializeField] float m_backwardsWalkScale = 0.16f;  // How fast the character can move backwards
    [SerializeField] float m_backwardRunScale = 0.66f;    // Same as above but when shift is held while moving back

    private float m_currentV;                                   // The current forward speed of the character
    private float m_currentH;                                   // The current horizontal speed of the character

    private Vector3 m_currentDirection = Vector3.zero;
    bool m_wasGrounded;
    float m_jumpTimeStamp;
    float m_minJumpInterval = 0.25f;

    private bool freezePlayer; //Use this to cease player movements without disabling the whole script

    [SerializeField] AudioSource footStepsSource;
    [SerializeField]FootStep leftFootStep;
    [SerializeField] FootStep rightFootStep;

    private bool m_isGrounded;
    /// <summary>
    /// These are the colliders currently counted as ground. Grounded turns false only when this
    /// list is empty.
    /// </summary>
    private List<Collider> m_collisions = new List<Collider>();
    public float adjustementValue;
    private float footStepCoolDown = 1;

    void OnCollisionEnter(Collision collision)
    {
        ContactPoint[] contactPoints = collision.contacts;
        for (int i = 0; i < contactPoints.Length; i++)
        {
            // A dot product above 0.5 means the contact normal is within 60 degrees of straight
            // up, so steeper contacts never count as ground.
            if (Vector3.Dot(contactPoints[i].normal, Vector3.up) > 0.5f)
            {
                if (!m_collisions.Contains(collision.collider))
                {
                    m_collisions.Add(collision.collider);
                }
                m_isGrounded = true;
            }
        }
    }
    void OnCollisionStay(Collision collision)
    {
        ContactPoint[] contactPoints = collision.contacts;
        bool validSurface = false;
        for (int i = 0; i < contactPoints.Length; i++)
        {
            if (Vector3.Dot(contactPoints[i].normal, Vector3.up) > 0.5f)
            {
                validSurface = true;
                break;
            }
        }
        if (validSurface)
        {
            m_isGrounded = true;
            if (!m_collisions.Contains(collision.collider))
            {
                m_collisions.Add(collision.collider);
            }
        }
        else
        {
            if (m_collisions.Contains(collision.collider))
            {
                m_collisions.Remove(collision.collider);
            }
            if (m_collisions.Count == 0) { m_isGrounded = false; }
        }
    }
    void OnCollisionExit(Collision collision)
    {
        if (m_collisions.Contains(collision.collider))
        {
            m_collisions.Remove(collision.collider);
        }
        if (m_collisions.Count == 0) { m_isGrounded = false; }
    }

    private void Update()
    {
        m_animator.SetBool("Grounded", m_isGrounded);
        TankUpdate();
    }
    void TankUpdate()
    {
        float v;
        float h;
        // Frozen input is zero, but the smoothing below still runs, so the character slows over a
        // few frames instead of stopping at once.
        if (freezePlayer)
        {
            v = 0;
            h = 0;
        }
        else
        {
            v = Input.GetAxis("Vertical");
            h = Input.GetAxis("Horizontal");
        }

        bool runToggle = Input.GetKey(KeyCode.LeftShift);

       // We select appropriate speed based on whether we're walking backwards or not
        if (v < 0)
        {
            if (!runToggle)
            {
                v *= m_backwardsWalkScale;
            }
            else
            {
                v *= m_backwardRunScale;
            }
        }
        else
        {
            if (runToggle)
            {
                v *= m_runScale;
            }
        }

     // Set the interpolate vectors
        m_currentV = Mathf.Lerp(m_currentV, v, Time.deltaTime * m_interpolation);
        // With m_interpolation at 8 and 60 frames per second, each frame closes about 13% of the
        // gap to the target speed.
        m_currentH = Mathf.Lerp(m_currentH, h, Time.deltaTime * m_interpolation);

        // Movement sets the transform directly rather than applying rigidbody forces. Turning is
        // in degrees per second, so full input turns 200.
        transform.position += transform.forward * m_currentV * Time.deltaTime * m_moveSpeed;
        transform.Rotate(0, m_currentH * m_turnSpeed * Time.deltaTime, 0);

        // The animator receives the scaled, smoothed speed, so running forward can push it above
        // 1.
        m_animator.SetFloat("MoveSpeed", m_currentV);
    }

    public void FreezePlayer(bool freeze_)
    {
        Debug.LogFormat("Freezing player : {0}", freeze_.ToString());
        freezePlayer = freeze_;
        leftFootStep.enabled = !freeze_;
        rightFootStep.enabled = !freeze_;
    }

    public bool IsPlayerFrozen()
    {
        return freezePlayer;
    }

    public void PickUp()
    {
        m_animator.SetTrigger("Pickup");
    }
}

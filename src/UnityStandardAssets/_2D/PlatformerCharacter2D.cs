using UnityEngine;

namespace UnityStandardAssets._2D
{
    public class PlatformerCharacter2D : MonoBehaviour
    {
        [SerializeField] private bool m_AirControl = false;                 // Whether or not a player can steer while jumping;
        [SerializeField] private LayerMask m_WhatIsGround;                  // A mask determining what is ground to the character
        [SerializeField] private LayerMask m_WhatIsBall;                    // A mask determining what is ball to the character

        private Transform m_GroundCheck;    // A position marking where to check if the player is grounded.
        private Transform m_Head;

        const float k_GroundedRadius = .2f; // Radius of the overlap circle to determine if grounded
        public bool m_Grounded;            // Whether or not the player is grounded.
        private Transform m_CeilingCheck;   // A position marking where to check for ceilings
        const float k_CeilingRadius = .01f; // Radius of the overlap circle to determine if the player can stand up
        private Animator m_Anim;            // Reference to the player's animator component.
        private Rigidbody2D m_Rigidbody2D;
        
        public bool m_FacingRight = true;  // For determining which way the player is currently facing.
        public float m_MaxSpeed = 10f;    // The fastest the player can travel in the x axis.
        
        [Tooltip("Se multiplica por la masa")]
        public float m_JumpForceFactor = 400f;        // Amount of force added when the player jumps.
        [Range(0, 1)] [SerializeField] protected float m_CrouchSpeed = .36f;  // Amount of maxSpeed applied to crouching movement. 1 = 100%

       
        public bool isWokeUp = true;

        public float k_HeadRadius;
        public bool m_isTouchingHead;

        public float k_FeetRadius;
        public bool m_isTouchingBody;

        public bool isRolling;
        public bool isStunned;

        private void Awake()
        {
            // Setting up references.
            m_GroundCheck = transform.Find("GroundCheck");
            m_CeilingCheck = transform.Find("CeilingCheck");
            m_Head = transform.Find("Head");
            m_Anim = GetComponent<Animator>();
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
        }

        private void Start()
        {
            if (m_Anim == null)
            {
                m_Anim = transform.Find("Bones").GetComponent<Animator>();
            }
        }

        private void FixedUpdate()
        {
            m_Grounded = false;
            
            // The player is grounded if a circlecast to the groundcheck position hits anything designated as ground
            // This can be done using layers instead but Sample Assets will not overwrite your project settings.
            Collider2D[] colliders = Physics2D.OverlapCircleAll(m_GroundCheck.position, k_GroundedRadius, m_WhatIsGround);
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].gameObject != gameObject)
                {
                    m_Grounded = true;
                    break;
                }
            }

            m_Anim.SetBool("Ground", m_Grounded);
            m_Anim.SetFloat("vSpeed", m_Rigidbody2D.velocity.y);

            // colision con la cabeza para saltar
            m_isTouchingHead = false;

            // The head check finds ball-layer colliders within k_HeadRadius; it is reset every
            // physics step, so the flag holds for one step.
            Collider2D[] hits = Physics2D.OverlapCircleAll(m_Head.position, k_HeadRadius, m_WhatIsBall);

            for (int j = 0; j < hits.Length; j++)
            {
                if (hits[j].gameObject != gameObject)
                {
                    m_isTouchingHead = true;
                    break;
                }
            }

           
            // aviso sobre la colision con los pies
            m_isTouchingBody = false; // this avoids the jumping to be activated with the body collision
            
            // Same circle centre as the ground check but with k_FeetRadius and the ball mask, so a
            // ball at the feet is told apart from one at the head.
            Collider2D[] hit = Physics2D.OverlapCircleAll(m_GroundCheck.position, k_FeetRadius, m_WhatIsBall);

            for (int j = 0; j < hit.Length; j++)
            {
                if (hit[j].gameObject != gameObject)
                {
                    m_isTouchingBody = true;
                    break;
                }
            }

            // Lines drawn to the right with each radius show the check sizes in the Scene view.
            Debug.DrawLine(m_Head.position, new Vector3(m_Head.position.x + k_HeadRadius, m_Head.position.y, m_Head.position.z), Color.red);
            Debug.DrawLine(m_GroundCheck.position, new Vector3(m_GroundCheck.position.x + k_FeetRadius, m_GroundCheck.position.y, m_GroundCheck.position.z), Color.blue);
        }


        public void Move(float move, bool crouch, bool jump)
        {
            // If crouching, check to see if the character can stand up
            if (!crouch && m_Anim.GetBool("Crouch"))
            {
                // If the character has a ceiling preventing them from standing up, keep them crouching
                if (Physics2D.OverlapCircle(m_CeilingCheck.position, k_CeilingRadius, m_WhatIsGround))
                {
                    crouch = true;
                }
            }

            // Set whether or not the character is crouching in the animator
            m_Anim.SetBool("Crouch", crouch);

            //only control the player if grounded or airControl is turned on
            if (m_Grounded || m_AirControl)
            {
                // Reduce the speed if crouching by the crouchSpeed multiplier
                move = (crouch ? move*m_CrouchSpeed : move);

                // The Speed animator parameter is set to the absolute value of the horizontal input.
                m_Anim.SetFloat("Speed", Mathf.Abs(move));

                // Only x is overwritten, so gravity and jump velocity on y are kept.
                m_Rigidbody2D.velocity = new Vector2(move * m_MaxSpeed, m_Rigidbody2D.velocity.y);                
            }
            
            // If the jump button is pressed and the player is grounded then the player should jump.
            if (m_Grounded && jump && m_Anim.GetBool("Ground"))
            {
                // Add a vertical force to the player.
                m_Grounded = false;
                m_Anim.SetBool("Ground", false);

                m_Anim.SetTrigger("Jump");

                // Force scales with mass so jump height doesn't change with the rigidbody's mass.
                m_Rigidbody2D.AddForce(new Vector2(0f, m_JumpForceFactor*m_Rigidbody2D.mass));
            }
            
        }


        public void Flip()
        {
            // Switch the way the player is labelled as facing.
            m_FacingRight = !m_FacingRight;

            // Multiply the player's x local scale by -1.
            Vector3 theScale = transform.localScale;
            // Flipping the x scale mirrors child transforms too, including the head and ground
            // check positions.
            theScale.x *= -1;
            transform.localScale = theScale;
        }

        public void Shoot()
        {
            m_Anim.SetTrigger("Shoot");            
        }

        public void ResetJump()
        {
            m_Anim.ResetTrigger("Jump");            
        }

        void RollReset()
        {
            m_Anim.SetBool("Roll", false);            
        }

        void RollEnds()
        {
            isRolling = false;
        }

        public void Stun()
        {
            Debug.Log("Stun Starts");
            m_Anim.SetTrigger("Stun");            
            isStunned = true;
            isWokeUp = false;
        }

        public void StunReset()
        {
            Debug.Log("Stun Ends");
            isStunned = false;
        }

        void WakeUp()
        {
            Debug.Log("Wake Up");
            m_Anim.SetBool("WakeUp", true);            
            isWokeUp = true;
        }

        public void GoalScored()
        {
            m_Anim.SetTrigger("GoalScored");
        }

        public void GoalReceived()
        {
            m_Anim.SetTrigger("GoalReceived");            
        }
    }
}

/*
 * Each frame, reads the Hanger-tagged object's velocity field and its x shift since oldPos, and
 * sets this Animator's Direction integer to 2, 1 or 0.
 */
using UnityEngine;

public class DoctorJoystickController : MonoBehaviour
{
    private Animator animator;
    private void Awake()
    {
        this.animator = this.GetComponent<Animator>();
    }

    private void Update()
    {
        UpdateJoystickAnimation();
    }


    private void UpdateJoystickAnimation()
    {
        var hanger = GameObject.FindGameObjectWithTag("Hanger")
            .GetComponent<HangerController>();
        Vector3 oldPos = hanger.oldPos; 
        Vector3 newPos = hanger.GetComponent<Rigidbody2D>().position;
        
        var dif = newPos - oldPos;
        
        // A negative velocity gives 2 even if x rose; with zero velocity, an x shift of 0.00005
        // falls inside the 0.0001 band and gives 0.
        if (hanger.velocity < 0 || dif.x < -0.0001f)
        {
            animator.SetInteger("Direction", 2); 
        }
        else if (hanger.velocity > 0 || dif.x > 0.0001f)
        {
            animator.SetInteger("Direction", 1);
        }
        else
        {
            animator.SetInteger("Direction", 0);
        }
        
    }
}

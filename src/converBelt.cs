/*
 * Acts as a conveyor: on every physics step that a box with one of the four tags touches it, the
 * box's velocity is set to beltSpeed along this object's right axis.
 */
using UnityEngine;

public class converBelt : MonoBehaviour
{
    [SerializeField]private float beltSpeed = 2f;
    private void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.CompareTag("largeBox") || collision.gameObject.CompareTag("longBox")
                || collision.gameObject.CompareTag("smallBox") || collision.gameObject.CompareTag("wideBox"))
        {
            Rigidbody boxRigidbody = collision.gameObject.GetComponent<Rigidbody>();
            // Freezing rotation stops the box from tipping while its velocity is overwritten.
            boxRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
            boxRigidbody.velocity = transform.right * beltSpeed;
        }
    }
}

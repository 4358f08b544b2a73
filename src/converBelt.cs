using UnityEngine;

public class converBelt : MonoBehaviour
{
    [SerializeField]private float beltSpeed = 2f;
    private void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.CompareTag("largeBox") || collision.gameObject.CompareTag("longBox")
                || collision.gameObject.CompareTag("smallBox") || collision.gameObject.CompareTag("wideBox"))
        {
            Rigidbody _boxRigidbody = collision.gameObject.GetComponent<Rigidbody>();
            _boxRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
            _boxRigidbody.velocity = transform.right * beltSpeed;
        }
    }
}

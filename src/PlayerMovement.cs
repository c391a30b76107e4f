/*
 * Moves the player with the axis inputs and turns it with the mouse. Yaw turns the body, while
 * pitch tilts only the camera. The public alive flag, cleared by PlayerHp on death, stops this
 * input. Gun and GameManager read the same flag.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]

public class PlayerMovement : MonoBehaviour
{

    [SerializeField] private float speed=25f;
    [SerializeField] private float mouseSensativity=25f;
    [SerializeField] private float camLocker = 90f;
    CharacterController controller;

    private float mouseX=0;
    private float mouseY=0;

    private float xRotation=0;

    private Transform cam;

    public bool alive=true;

    Vector3 moveVector;

    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        controller = GetComponent<CharacterController>();
        cam=Camera.main.GetComponent<Transform>();
    }

    void Update()
    {
        if (alive == false)
            return;

        // The body only turns around the up axis, so right and forward stay level. Movement is
        // relative to where the player faces.
        moveVector = transform.right * Input.GetAxis("Horizontal") + transform.forward * Input.GetAxis("Vertical");

        // Mouse deltas are scaled by sensitivity and deltaTime, giving a rotation in degrees.
        mouseX = Input.GetAxis("Mouse X") * mouseSensativity * Time.deltaTime;
        mouseY = Input.GetAxis("Mouse Y") * mouseSensativity * Time.deltaTime;

        // Subtracting makes an upward mouse move tilt the camera up, since a negative x rotation
        // looks upward.
        xRotation -= mouseY;
        // With camLocker 90, pitch stays between -90 and 90 degrees, so the camera cannot flip
        // over.
        xRotation = Mathf.Clamp(xRotation, -camLocker, camLocker);

        cam.localRotation = Quaternion.Euler(xRotation, 0, 0);
        transform.Rotate(Vector3.up * mouseX);

        

        // Moves through the CharacterController so collisions apply. No gravity is added here.
        controller.Move(moveVector * speed * Time.deltaTime);
    }
}

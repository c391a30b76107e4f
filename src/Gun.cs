/*
 * Handles firing, reloading and recoil for a camera-aimed hitscan gun. A click spends one round,
 * plays a sound and destroys the object tagged Enemy that the camera ray hits. It also restarts a
 * recoil timer that drives the weapon's local rotation. Pressing R refills ammo and plays a reload
 * animation. Both actions wait for the animation to finish and stop once the player dies.
 */
using UnityEngine;
using TMPro;

public class Gun : MonoBehaviour
{
    private Transform cam;
    [SerializeField] private Animation reloadAnimation;
    [SerializeField] private TMP_Text ammoText;
    private int maxAmmo =100;
    private int currentAmmo = 100;
    /// <summary>
    /// Seconds since the last shot, held between 0 and 1. A value of 1 means recoil has finished.
    /// </summary>
    private float evaluetionTime=1;
    [SerializeField] private AnimationCurve recoilCurve;

    [SerializeField] private Vector3 startRot;
    [SerializeField] private Vector3 finishRot;

    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip fireSoundClip;
    [SerializeField] private AudioClip reloadSoundClip;

    private PlayerMovement pm;

    void Start()
    {
        pm = FindObjectOfType<PlayerMovement>();
        cam = Camera.main.GetComponent<Transform>();
    }

    void Update()
    {
        Ray ray=new Ray(cam.position,cam.forward);
        RaycastHit raycastHit;

        // Firing is blocked while the reload animation plays, when the magazine is empty, or after
        // death.
        if (Input.GetMouseButtonDown(0)&&!reloadAnimation.isPlaying&&currentAmmo>0&&pm.alive)
        {
            currentAmmo--;
            ammoText.text=("Ammo: "+currentAmmo+"/100");
            audioSource.PlayOneShot(fireSoundClip);
            evaluetionTime = 0;
            // The ray starts at the camera and points along its forward axis, so hits land at the
            // screen centre. A hit that is not tagged Enemy only uses up the round.
            if (Physics.Raycast(ray,out raycastHit)) {
                if (raycastHit.collider.gameObject.tag == "Enemy")
                { Destroy(raycastHit.collider.gameObject); }
            }
        }
        // Ammo refills at once when the reload starts. Because isPlaying blocks firing, the player
        // still waits out the animation.
        if (Input.GetKeyDown(KeyCode.R) && !reloadAnimation.isPlaying && currentAmmo != maxAmmo && pm.alive) 
        {
            audioSource.PlayOneShot(reloadSoundClip);
            reloadAnimation.Play();
            currentAmmo=maxAmmo;
            ammoText.text = ("Ammo: " + maxAmmo + "/100");
        }
        // The timer rises by deltaTime up to 1, so the recoil curve plays over one second after
        // each shot.
        if (evaluetionTime < 1f) {
            evaluetionTime += Time.deltaTime;
        }
        else { evaluetionTime = 1; }
        // At evaluetionTime 0 (just fired) the curve value picks the blend between finishRot and
        // startRot, both Euler angles in degrees.
        transform.localRotation = Quaternion.Lerp(Quaternion.Euler(finishRot),Quaternion.Euler(startRot), recoilCurve.Evaluate(evaluetionTime));
    }
}

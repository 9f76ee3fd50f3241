/*
 * Fires a bullet from this object toward the current target on each frame where the chosen fire
 * button is held, the cooldown has passed, the renderer is visible, the scene is "MIKESWORLD" and
 * no menu is shown. Each shot may push nearby hit characters with an explosion force. It then sets
 * up the spawned bullet, schedules its destruction and plays a sound. timeInterval holds the
 * earliest time the next shot may fire.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class BulletShoot : MonoBehaviour
{
    // Bullet properties
    public int Speed;
    public float RoundInterval;
    public float BulletInterval;
    public int BulletDamage;
    public float DistanceImpact;

    // Explosion properties
    public float StartExplosionForce;
    public float StartExplosionRadius;
    public float StartExplosionCoverage;

    // Audio and visual properties
    public AudioClip bulletSound;
    public GameObject Bullet;
    public bool IsLeftHand;
    public float Size;
    public float TrailTime;
    public Color BulletColor;

    // Timing control
    private float timeInterval;

    private void Start()
    {
        // Starting at the current time lets the first shot fire on the first qualifying frame.
        timeInterval = Time.time;
    }

    /// <summary>
    /// The button state is read fresh on every access: a left-hand weapon uses Fire1Pressed,
    /// otherwise Fire2Pressed.
    /// </summary>
    private bool IsPressed =>
        IsLeftHand
            ? DefItems.LstGO.PlayerCharacter.GetComponent<ThirdPersonUserControl>().Fire1Pressed
            : DefItems.LstGO.PlayerCharacter.GetComponent<ThirdPersonUserControl>().Fire2Pressed;

    private void Update()
    {
        // After a shot, timeInterval moves RoundInterval seconds ahead, so holding the button
        // fires at most once per interval.
        if (DefItems.GS.GetCurrentScene == "MIKESWORLD" && 
            Time.time >= timeInterval &&
            GetComponent<Renderer>().enabled && 
            IsPressed &&
            !DefItems.GS.MenuShown)
        {
            // Instantiate and configure bullet
            GameObject bullet = Instantiate(Bullet, transform.position, transform.rotation);

            // Handle explosion effects
            if (StartExplosionForce > 0 && StartExplosionCoverage > 0 && StartExplosionRadius > 0)
            {
                // Distance is measured from the player, not the bullet, and only characters whose
                // CurrentHit is above zero are affected; the push itself is centred on the
                // bullet's spawn point.
                DefItems.LstGO.FindGOWithTagLsts("Human", "Zombies", "Armies")
                    .Where(a => Vector3.Distance(DefItems.LstGO.PlayerCharacter.transform.position, a.transform.position) <= StartExplosionCoverage &&
                                a.GetComponent<Animator>().GetInteger("CurrentHit") > 0)
                    .ToList()
                    .ForEach(a =>
                    {
                        // Humans switch to Hit; zombies and armies switch to Collapse.
                        a.GetComponent<Animator>().SetInteger("ActionStatus", a.tag == "Human" ? (int)DefItems.cs.Hit : (int)DefItems.cs.Collapse);
                        a.GetComponent<Rigidbody>().AddExplosionForce(StartExplosionForce, bullet.transform.position,
                            StartExplosionRadius, 0, ForceMode.VelocityChange);
                    });
            }

            bullet.GetComponent<BulletCollider>().HitExceptFor = "MainCharacter";
            bullet.GetComponent<Renderer>().material.color = BulletColor;
            // The x axis is doubled, so a Size of 0.5 gives a scale of 1 × 0.5 × 0.5.
            bullet.transform.localScale = new Vector3(Size * 2, Size, Size);
            // This replaces the spawn position with a point 2 units along the camera's forward
            // direction.
            bullet.transform.position = transform.position + Camera.main.transform.forward * 2f;
            bullet.transform.LookAt(DefItems.LstGO.CurrentTarget.transform.position);
            bullet.GetComponent<Rigidbody>().freezeRotation = true;

            // Configure bullet properties
            bullet.GetComponent<BulletCollider>().Speed = Speed;
            bullet.GetComponent<BulletCollider>().Damage = BulletDamage;
            bullet.GetComponent<BulletCollider>().DistanceImpact = DistanceImpact;

            // Set trail if applicable
            if (bullet.GetComponent<TrailRenderer>() != null)
            {
                bullet.GetComponent<TrailRenderer>().time = TrailTime;
            }

            // Apply force to bullet
            bullet.GetComponent<Rigidbody>().AddForce(
                (DefItems.LstGO.CurrentTarget.transform.position - bullet.transform.position).normalized * Speed);

            // Destroy bullet after its lifetime
            Destroy(bullet, BulletInterval);

            // Play sound if needed
            if (DefItems.LstGO.PlayerCharacter.GetComponent<AudioSource>().clip != bulletSound)
            {
                // The clip is only reassigned when it differs from the current one.
                DefItems.LstGO.PlayerCharacter.GetComponent<AudioSource>().clip = bulletSound;
                DefItems.LstGO.PlayerCharacter.GetComponent<AudioSource>().loop = false;
            }

            DefItems.LstGO.PlayerCharacter.GetComponent<AudioSource>().Play();

            // Update time interval
            timeInterval = Time.time + RoundInterval;
        }
    }
}

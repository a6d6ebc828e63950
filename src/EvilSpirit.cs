using UnityEngine;

/// <summary>
/// Spirit that turns toward its victim about the vertical axis only and fires an arrow.
/// </summary>
public class EvilSpirit : MonoBehaviour
{
    public Renderer mesh;
    public ParticleSystem psComp;
    public AudioSource audioComp;

    bool active;
    GameObject victim;
    Quaternion rotationDirection;

    // Update is called once per frame
    void Update()
    {
        if(active)
            UpdateRotation();
    }

    void UpdateRotation()
    {
        // If no victim or victim is inactive
        if (!victim || !victim.activeInHierarchy)
            return;

        // Calculate the rotation towards the victim's center from this spirits position
        rotationDirection = Quaternion.LookRotation(victim.transform.position - transform.position);
        // Zeroing x and z leaves a quaternion that is not normalised; it is used as it is.
        rotationDirection.x = 0f;
        rotationDirection.z = 0f;

        // If the rotationDirection is zero, meaning victim is in the same space as I am, select current rotation of arrow so it doesn't snap weirdly.
        if (rotationDirection.eulerAngles == Vector3.zero)
            rotationDirection = transform.rotation;

        // Send orientation here.
        transform.rotation = rotationDirection;
    }





    public void ActivateEvilSpirit(GameObject newVictim)
    {
        active = true;
        mesh.enabled = true;
        psComp.Play();
        victim = newVictim;

        UpdateRotation();
    }




    public void EvilSpiritAttack()
    {
        GameObject newBullets = ObjectPooler.instance.GetArrowBullet();
        newBullets.SetActive(true);
        newBullets.GetComponent<BulletController>().ActivateBullet(this.gameObject, transform.position + new Vector3(0f, 0.5f, 0f), transform.rotation);

        audioComp.Stop();
        audioComp.Play();
    }




    public void DeactivateEvilSpirit()
    {
        active = false;
        mesh.enabled = false;
        // Plays the particles again as a vanish effect, unlike ResetEvilSpirit, which stops them.
        psComp.Play();
    }




    public void ResetEvilSpirit()
    {
        active = false;
        mesh.enabled = false;
        psComp.Stop();
    }
}

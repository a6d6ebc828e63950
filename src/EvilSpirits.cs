/*
 * Runs one timed attack by a group of spirits: each turns toward the stored victim, every spirit
 * fires two seconds later, they hide one second after that, and the trap's active flag clears a
 * second later.
 */
using UnityEngine;

public class EvilSpirits : MonoBehaviour
{
    public LevelTrap levelTrapComp;
    public EvilSpirit[] evilSpirits;

    GameObject victim;

    public void ActivateEvilSpirits()
    {
        CancelInvoke("ActivateEvilSpirits");

        for (int i=0; i < evilSpirits.Length; i++)
        {
            evilSpirits[i].ActivateEvilSpirit(victim);
        }

        // Set the victim through NewVictim first; with none, each spirit keeps its current facing.
        Invoke("EvilSpiritsAttack", 2f);
    }

    void EvilSpiritsAttack()
    {
        CancelInvoke("EvilSpiritsAttack");

        for (int i = 0; i < evilSpirits.Length; i++)
        {
            evilSpirits[i].EvilSpiritAttack();
        }

        Invoke("DeactivateEvilSpirits", 1f);
    }

    void DeactivateEvilSpirits()
    {
        CancelInvoke("DeactivateEvilSpirits");

        for (int i = 0; i < evilSpirits.Length; i++)
        {
            evilSpirits[i].DeactivateEvilSpirit();
        }

        Invoke("ResetLevelTrap", 1f);
    }
    void ResetLevelTrap()
    {
        CancelInvoke("ResetLevelTrap");
        levelTrapComp.active = false;
    }



    public void NewVictim(GameObject newVictim)
    {
        victim = newVictim;
    }




    public void ResetEvilSpirits()
    {
        // Clearing every pending Invoke stops an attack in progress from firing or clearing the
        // trap after the reset.
        CancelInvoke();

        for (int i = 0; i < evilSpirits.Length; i++)
        {
            evilSpirits[i].ResetEvilSpirit();
        }

        victim = null;
        levelTrapComp.active = false;
    }
}

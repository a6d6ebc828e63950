using UnityEngine;

/// <summary>
/// Builds a death-screen overlay. It places a background ten units in front of the main camera and
/// moves a mask to the death point, turned along the shooter-to-victim line. It then puts one extra
/// mask above each other living character. The masks come from a fixed array that is hidden and
/// then refilled on every call.
/// </summary>
public class DeathScreenEffect : MonoBehaviour
{
    // PUBLIC VARIABLES
    public Transform background;
    public Transform mask;
    public Transform[] playerMasks;

    // SET THE DEATH EFFECT
    public void SetDeathEffect(Vector3 deathPosition, GameObject shooter, GameObject victim)
    {
        // SET BACKGROUND POSITION
        background.position = Camera.main.transform.position + (Camera.main.transform.forward * 10);
        // Pitch is set to 360 minus the camera's pitch, which is its negative; a camera pitch of
        // 30 gives 330. Yaw and roll are zero.
        background.rotation = Quaternion.Euler((360f - Camera.main.transform.eulerAngles.x), 0, 0);

        // SET MASK POSITION
        mask.position = deathPosition;

        // SET MASK ANGLE (IF THERE IS A SHOOTER)
        if (shooter && victim)
        {
            // Only the yaw of the shooter-to-victim direction is kept, so the mask stays flat.
            // With no shooter or victim, the mask keeps its previous rotation.
            Quaternion newRotation = Quaternion.LookRotation(victim.transform.position - shooter.transform.position);
            mask.localRotation = Quaternion.Euler(0, newRotation.eulerAngles.y, 0);
        }

        // DISABLE PLAYER MASKS
        for (int i = 0; i < playerMasks.Length; i++)
        {
            playerMasks[i].gameObject.SetActive(false);
        }

        // ENABLE PLAYER MASKS
        int counter = 0;
        for (int i = 0; i < LevelControl.instance.characters.Length; i++)
        {
            if (LevelControl.instance.characters[i])
            {
                if (LevelControl.instance.characters[i] != shooter && LevelControl.instance.characters[i] != victim)
                {
                    // playerMasks needs at least one entry for each character present other than
                    // the shooter and victim.
                    playerMasks[counter].gameObject.SetActive(true);
                    playerMasks[counter].position = LevelControl.instance.characters[i].transform.position + new Vector3(0, 1.25f, 0);
                    counter++;
                }
            }
        }
    }
}

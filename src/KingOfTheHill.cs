/*
 * Controls one hill zone: it shows or hides the ring, king mesh and collider, records the king in
 * LevelControl.instance (king, kingsNumber, kingsTeam) and tints the king mesh in the king's
 * colour. ActiveHill and InactiveHill both clear the king and zero the character count, so a hill
 * always starts without a king after either call. DeactivateHill instead turns off the whole
 * meshes object and the audio source. Each new king or contest restarts the hill's own audio clip.
 */
using UnityEngine;

public class KingOfTheHill : MonoBehaviour
{
    public GameObject meshes;
    public Renderer ringMesh;
    public Renderer kingMesh;
    public AudioClip newActiveHillAudio;
    public AudioClip winnerAudio;
    public AudioSource audioComp;
    public BoxCollider colliderComp;

    [HideInInspector]
    public int numberOfCharactersInTheHill;

    public void ActiveHill()
    {
        ringMesh.enabled = true;
        kingMesh.enabled = true;
        colliderComp.enabled = true;

        // The activation sound plays on a pooled sound-effect object rather than audioComp, so it
        // does not cut off the king audio.
        GameObject newGameObject = ObjectPooler.instance.GetSoundEffectControl();
        newGameObject.SetActive(true);
        newGameObject.GetComponent<SoundEffectController>().SoundEffectInitSetup(newActiveHillAudio);

        ResetKingColor();

        numberOfCharactersInTheHill = 0;
        LevelControl.instance.king = null;
    }

    public void InactiveHill()
    {
        ringMesh.enabled = false;
        kingMesh.enabled = false;
        colliderComp.enabled = false;

        ResetKingColor();

        numberOfCharactersInTheHill = 0;
        LevelControl.instance.king = null;
    }

    public void DeactivateHill()
    {
        meshes.SetActive(false);
        audioComp.enabled = false;
        colliderComp.enabled = false;
    }

    public void ContestedHill()
    {
        LevelControl.instance.king = null;
        LevelControl.instance.kingsNumber = 0;
        LevelControl.instance.kingsTeam = 0;
        // Calling Stop before Play makes the clip restart from the beginning even while it is
        // still playing.
        audioComp.Stop();
        audioComp.Play();

        ResetKingColor();
    }

    public void NewKing(GameObject newKing, int newKingNumber, int newKingTeamNumber, Color newColor)
    {
        LevelControl.instance.king = newKing;
        LevelControl.instance.kingsNumber = newKingNumber;
        LevelControl.instance.kingsTeam = newKingTeamNumber;
        audioComp.Stop();
        audioComp.Play();

        UpdateKingOfTheHillColor(newColor);
    }

    private void CheckForNewKingInTheHill()
    {
        // The box is centred 0.25 above the hill with half extents of 1.375, 0.25 and 1.375, which
        // makes it 2.75 by 0.5 by 2.75 units, and only layers in layerMaskAim are tested.
        Collider[] hitColliders = Physics.OverlapBox(transform.position + new Vector3(0, 0.25f, 0), new Vector3(1.375f, 0.25f, 1.375f), transform.rotation, LevelControl.instance.layerMaskAim);

        if (hitColliders.Length > 0)
        {
            // NewKing runs for every Player or Bot hit, so when several stand inside, the last one
            // in the hit array ends as king and the audio restarts once per match.
            for (int i = 0; i < hitColliders.Length; i++)
            {
                if (hitColliders[i].CompareTag("Player"))
                {
                    PlayerController newPlayerController = hitColliders[i].GetComponent<PlayerController>();
                    // Team and colour are looked up in GameData arrays indexed by the player or
                    // bot number.
                    NewKing(hitColliders[i].gameObject, newPlayerController.playerNumber, GameData.characterTeams[newPlayerController.playerNumber], GameData.GetColor(GameData.characterColorNumber[newPlayerController.playerNumber]));
                }
                else if (hitColliders[i].CompareTag("Bot"))
                {
                    BotController newBotController = hitColliders[i].GetComponent<BotController>();
                    NewKing(hitColliders[i].gameObject, newBotController.botNumber, GameData.characterTeams[newBotController.botNumber], GameData.GetColor(GameData.characterColorNumber[newBotController.botNumber]));
                }
            }
        }
    }

    private void ResetKingColor()
    {
        // 66/255 is about 0.26 per channel, the dark grey shown while there is no king.
        UpdateKingOfTheHillColor(new Color(66.0f / 255.0f, 66.0f / 255.0f, 66.0f / 255.0f, 1.0f));
    }

    public void UpdateKingOfTheHillColor(Color newColor)
    {
        // A property block tints only kingMesh without creating a material instance.
        MaterialPropertyBlock mBlock = new MaterialPropertyBlock();
        kingMesh.GetPropertyBlock(mBlock);

        mBlock.SetColor("_Color", newColor);

        kingMesh.SetPropertyBlock(mBlock);
    }
}

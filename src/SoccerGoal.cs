/*
 * Trigger volume for one goal. While the level runs, a LevelProp of the soccer ball kind that
 * enters it scores for teamThatGainsPoint and is moved back to soccerBallReset. It also plays a
 * respawn particle and a pooled sound effect with goalScoredAudio.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoccerGoal : MonoBehaviour
{
    /// <summary>
    /// Limited to 0 or 1 in the Inspector; it selects the team credited by this goal.
    /// </summary>
    [Range(0, 1)]
    public int teamThatGainsPoint = 0;
    public Transform soccerBallReset;

    // effects
    public ParticleSystem soccerBallParticleRespawn;
    public AudioClip goalScoredAudio;

    private void OnTriggerEnter(Collider other)
    {
        if (LevelControl.instance.levelOngoing && other.CompareTag("LevelProp"))
        {
            if(other.GetComponent<LevelProp>().levelProp == GameData.LevelProps.soccerBall)
            {
                // update score
                other.GetComponent<LevelProp>().SoccerBallScorePoint(teamThatGainsPoint);
                other.GetComponent<LevelProp>().ResetSoccerBall(soccerBallReset);

                // effects
                soccerBallParticleRespawn.Play();
                GameObject soundEffect = ObjectPooler.instance.GetSoundEffectControl();
                soundEffect.SetActive(true);
                soundEffect.GetComponent<SoundEffectController>().SoundEffectInitSetup(goalScoredAudio);
            }
        }
    }
}

/*
 * Rolls a released snowball right along the ground and switches it off past world X 13. Disabling
 * it puts it back at its first local position and stops the rolling sound.
 */
using UnityEngine;

public class Skill_SnowManSnowBall : MonoBehaviour
{
    private GroundChecker ghInstance;
    private Vector3 originalPos = Vector3.zero;

    void OnEnable()
    {
        // The start position is captured on enable only while the stored value is still zero.
        if (originalPos == Vector3.zero)
            originalPos = this.transform.localPosition;
    }

    void OnDisable()
    {
        AudioManager.instance.StopSound("SnowBallRollling");
        this.transform.localPosition = originalPos;
    }


    // Use this for initialization
    void Start()
    {
        if (ghInstance == null)
            ghInstance = gameObject.AddComponent<GroundChecker>();
    }

    // Update is called once per frame
    void Update()
    {
        if (ghInstance != null && ghInstance.isGrounded)
        {
            if (gameObject.transform.position.x > 13)
            {
                rigidbody2D.isKinematic = false;
                enabled = false;
                gameObject.SetActive(false);
            }
            else
            {
                rigidbody2D.isKinematic = true;
                // Moves 0.05 units per frame scaled by Time.timeScale, so a time scale of 0 stops
                // it.
                transform.position += (Vector3.right * (0.05f * Time.timeScale));
            }
        }
    }
}

using UnityEngine;

public class DifficultManager : MonoBehaviour {
    public static DifficultManager instance;
    public int knotsNum = 2;                                                    // Difficulty: concurrently number of knots (one each two pins)

    public float minVelocity = 0;                                               // Min velocity of moving pins
    public float maxVelocity;                                                   // Max velocity of moving pins
    public AnimationCurve difficult;                                            // Difficulty Curve

    public float maxSeconds = 80;
    public float alpha;
    public float velocity;

    public int GetKnotsNum() {
        return knotsNum;
    }

    public float GetVelocity() {
        return velocity;
    }

    private void Awake() {
        instance = this;
    }

    void Update() {
        // Curve input is play time as a share of maxSeconds: 40 s of 80 gives 0.5.
        alpha = difficult.Evaluate( GameManager.globalTime / maxSeconds);
        // A second term adds up to 4 more between 150 s and 1000 s of play. At 575 s it adds 2.
        velocity = Mathf.Lerp(minVelocity, maxVelocity, alpha) + (Mathf.InverseLerp(150, 1000, GameManager.globalTime) * 4);
    }
}

/*
 * Flips this object's Image through animaionSprites, one sprite per rendered frame, looping back
 * to the first.
 */
using UnityEngine;
using UnityEngine.UI;
public class RunnerAnimation : MonoBehaviour {

    public float x;

    Button[] buttonPositions;
    int currentSprite;
    int lastValue;
    Image runner;

    public float speed = 100f;
    public Sprite[] animaionSprites;

    void Awake () {

        runner = GetComponent<Image>();

        currentSprite = 0;
        runner.sprite = animaionSprites[currentSprite];
  }
  void OnEnable()
  {
  }
  
  // Update is called once per frame
  void Update () {

        // With four sprites, index 3 is shown and becomes 4, which the next line wraps to 0.
        runner.sprite = animaionSprites[currentSprite++];
        currentSprite = currentSprite < animaionSprites.Length ? currentSprite : 0;
    }
}

/*
 * Plays the sprites array as a looping flipbook on this object's SpriteRenderer at 12 frames per
 * second.
 */
using UnityEngine;

public class Fire : MonoBehaviour {

    private SpriteRenderer spriteRenderer;
    public Sprite[] sprites;
    private int nextSpriteIndex;
    private float timeSinceSpriteChange;
    private float FPS = 12;

    // Use this for initialization
    void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }
    
    // Update is called once per frame
    void Update () {
        timeSinceSpriteChange += Time.deltaTime;
        // Loops to catch up when a frame took longer than one interval: 0.2 s elapsed shows two
        // sprites and carries about 0.033 s over.
        while(timeSinceSpriteChange > 1 / FPS) {
            spriteRenderer.sprite = sprites[nextSpriteIndex];
            nextSpriteIndex++;
            if(nextSpriteIndex >= sprites.Length) {nextSpriteIndex = 0;}
            timeSinceSpriteChange -= 1 / FPS;
        }
    }
}

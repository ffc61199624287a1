/*
 * Fires an "anim" trigger with a random number on the attached Animator, first after five seconds
 * and then after w.random(5) + 3 seconds each time.
 */
using UnityEngine;

public class LogoAnime : MonoBehaviour {

    private MyWork w;
    
    private Animator anim;
    private float wait = 5;
	
	void Start () {
        w = new MyWork();

        anim = GetComponent<Animator>();
    }
	
	void Update () {
        wait -= Time.deltaTime;

        if (wait > 0) return;

        wait = w.random(5) + 3;
        anim.SetTrigger("anim" + (w.random(3) + 1));
    }
}

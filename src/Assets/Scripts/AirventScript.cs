/*
 * Runs a vent that blows on a fixed loop and moves two 2D box colliders in step with it. Start
 * launches the Blow coroutine, then caches both colliders and disables them. Each loop plays the
 * particles for 3 s. When blowing stops, the top collider shrinks away over 1.5 s and the bottom
 * collider is disabled. After a pause and a two-particle burst, the bottom collider grows back
 * over 1.8 s. Collider height is driven by tweening the transform's Y scale.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AirventScript : MonoBehaviour
{
    private ParticleSystem ps;
    private Animator anim;
    public Transform topCollider, bottomCollider;
    private BoxCollider2D col_topCollider, col_bottomCollider;
    public float startDelay;

    private int airventHash = Animator.StringToHash("airvent");

    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();
        anim = GetComponent<Animator>();
    }

    private void Start()
    {
        // The coroutine runs at once up to its first yield. With startDelay 0 that is ps.Play and
        // the 3 s wait, so it touches no collider before the lines below cache them.
        StartCoroutine(Blow());
        col_topCollider = topCollider.GetComponent<BoxCollider2D>();
        col_bottomCollider = bottomCollider.GetComponent<BoxCollider2D>();
        // Both colliders start disabled. The bottom one is first enabled by ActivateVentCollider
        // at the end of the first loop.
        DeactivateTopCollider();
        DeactivateBottomCollider();
    }
    IEnumerator Blow()
    {
        if (startDelay > 0)
            yield return new WaitForSeconds(startDelay);

        // One loop lasts 5.3 s: 3 s blowing, a 0.3 s pause, then 2 s after the two-particle burst.
        while (true)
        {
            ps.Play();
            yield return new WaitForSeconds(3.0f);
            DeactivateVentCollider();
            ps.Stop();
            yield return new WaitForSeconds(.3f);
            ps.Emit(2);
            yield return new WaitForSeconds(2.0f);
            ActivateVentCollider();
        }
    }

    private void ActivateVentCollider()
    {
        bottomCollider.localScale = new Vector3(1, 0.05f, 1);
        col_bottomCollider.enabled = true;
        // Grows the bottom collider's Y scale linearly from 0.05 to 3 over 1.8 s. It stays enabled
        // through the next blowing phase until DeactivateVentCollider turns it off.
        DOTween.To(ChangeBottomColliderSize, 0.05f, 3, 1.8f).SetEase(Ease.Linear);
    }

    private void DeactivateVentCollider()
    {
        col_topCollider.enabled = true;
        col_bottomCollider.enabled = false;
        // The top collider drops from scale 3 to 0.05 over 1.5 s. OnComplete then disables it, so
        // it is active only during the 1.5 s after blowing stops.
        DOTween.To(ChangeTopColliderSize, 3f, 0.05f, 1.5f).SetEase(Ease.Linear).OnComplete(DeactivateTopCollider);
    }

    private void ChangeTopColliderSize(float value)
    {
        topCollider.localScale = new Vector3(1, value, 1);
    }

    private void ChangeBottomColliderSize(float value)
    {
        bottomCollider.localScale = new Vector3(1, value, 1);
    }

    private void DeactivateTopCollider()
    {
        col_topCollider.enabled = false;
    }

    private void DeactivateBottomCollider()
    {
        col_bottomCollider.enabled = false;
    }
}

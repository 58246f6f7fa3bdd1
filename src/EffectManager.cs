/*
 * Turns its object off _leftTime seconds after each enable, with the timer restarted on every
 * activation.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 이펙트 끄기
/// </summary>
public class EffectManager : MonoBehaviour
{
    public float _leftTime;
    private WaitForSeconds falseDelay;

    private void Awake()
    {
        // The delay is built once here, so changing _leftTime after Awake has no effect.
        falseDelay = new WaitForSeconds(_leftTime);
    }

    private void OnEnable()
    {
        StopCoroutine("Disable");
        StartCoroutine("Disable");
    }

    private IEnumerator Disable()
    {
        yield return falseDelay;
        gameObject.SetActive(false);
    }
}

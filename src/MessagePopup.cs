/*
 * Short toast: on enable it slides the content up from y -400 in 0.5 s and destroys its own object
 * after 1 s. SetMessage sets the text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MessagePopup : MonoBehaviour
{
    public Transform Content;

    public Text Message;

    void OnEnable()
    {
        Content.DOLocalMoveY(-400, 0.5f).From();
        StartCoroutine(AutoClose());
    }

    IEnumerator AutoClose()
    {
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }

    public void SetMessage(string mes)
    {
        Message.text = mes;
    }
}

/*
 * Shows the count of active bulbs out of all bulbs on the attached Text each frame, and briefly
 * enlarges the text whenever that count rises.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BulbCounterUI : MonoBehaviour
{
    Text text;
    int oldScore = 0;
    Coroutine popRoutine;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
    }

    IEnumerator PopText()
    {
        float scale = 1.5f;
        transform.localScale = Vector3.one * scale;

        while (scale > 1)
        {
            // Shrinks by 2 per second, so from 1.5 it returns to 1 in about a quarter second.
            scale -= Time.deltaTime * 2;
            transform.localScale = Vector3.one * scale;
            yield return null;
        }
        transform.localScale = Vector3.one;
    }

    // Update is called once per frame
    void Update()
    {
        int score = 0;
        foreach (Bulb bulb in GameManager.instance.bulbs)
        {
            if (bulb.active)
                score++;
        }

        if (oldScore < score)
        {
            // Stops any running pop so two coroutines don't both drive the scale.
            if (popRoutine != null)
                StopCoroutine(popRoutine);
            popRoutine = StartCoroutine(PopText());
        }

        oldScore = score;

        text.text = score + "/" + GameManager.instance.bulbs.Count;
    }
}

/*
 * Blinks the attached Light through the morseCode string, then repeats forever.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MorseCodeLight : MonoBehaviour {
    Light light;
    public string morseCode = "-.-. .... .. .-.. -.. .-. . -. / .. -. / -.-. .-. .- - . ...";

    IEnumerator Start() {
        light = this.GetComponent<Light>();
        for (int i = 0; i < morseCode.Length; i++) {
            // A dash stays on 0.6 s; any other character except a space or slash stays on 0.2 s.
            // After each character the light is off 0.2 s, or 0.7 s after a space or slash. For
            // "-." that is on 0.6, off 0.2, on 0.2, off 0.2.
            float onTime = 0.2f;
            if (morseCode[i].ToString() == "-") {
                onTime = 0.6f;
            }
            if (morseCode[i].ToString() != " " && morseCode[i].ToString() != "/") {
                light.intensity = 1f;
                yield return new WaitForSeconds(onTime);
            }
            light.intensity = 0f;
            float waitTime = 0.2f;
            if (morseCode[i].ToString() == " ") {
                waitTime += 0.5f;
            }
            if (morseCode[i].ToString() == "/") {
                waitTime += 0.5f;
            }
            yield return new WaitForSeconds(waitTime);
        }
        yield return new WaitForSeconds(5f);
        // After a 5 s pause a fresh run of the coroutine starts from the first character.
        StartCoroutine(Start());
    }
}

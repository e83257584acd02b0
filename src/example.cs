/*
 * Draws a text field each GUI pass, limited to 25 characters.
 */
using System;
using UnityEngine;

public class example : MonoBehaviour
{
    public String stringToEdit = "Hello World";
    void OnGUI() {
        stringToEdit = GUI.TextField(new Rect(10, 10, 200, 20), stringToEdit, 25);
    }
}

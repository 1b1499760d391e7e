/*
 * Holds empty Init, Reset and Tick hooks with no behaviour.
 */
using UnityEngine;
using System.Security.Cryptography;


public class EnterMovieControl : MonoBehaviour {

    public void Init()
    {

    }

    public void Reset()
    {

    }


    public void Tick()
    {

    }
}

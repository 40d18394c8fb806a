/*
 * Static helpers for random picks, touch input and name parsing.
 */
using System;
using System.Collections;
using UnityEngine;

public class Utility : MonoBehaviour
{
    public static ArrayList GetUniqueNumbers(int min, int max, int iteration)
    {
        ArrayList numberList = new ArrayList();

        for (int i = 0; i < iteration; i++)
        {
            int numberToCheck;
            do
            {
                // Random.Range with int arguments excludes max, so iteration must not exceed max −
                // min, or the retry loop never ends. For example, min 0, max 5 and iteration 3
                // give three different values from 0 to 4.
                numberToCheck = UnityEngine.Random.Range(min, max);
            }
            while (IsNumberExist(numberList, numberToCheck));
            numberList.Add(numberToCheck);
        }

        return numberList;
    }

    public static bool IsNumberExist(ArrayList numArray, int numberToCheck)
    {
        // A linear scan, so building the list slows as it grows.
        foreach (int num in numArray)
        {
            if (num == numberToCheck)
                return true;
        }

        return false;
    }

    public static string ParserDataToJson(NetworkData networkData)
    {
        return string.Empty;
    }

    public static Vector3 GetTouchPosition(float depth)
    {
        // With no touch, the screen origin is projected at the given depth.
        Vector3 touchPos = Vector3.zero;
        if (Input.touchCount > 0)
        {
            touchPos = Input.GetTouch(0).position;
        }

        touchPos.z = depth;

        return Camera.main.ScreenToWorldPoint(touchPos);
    }

    public static bool GetTouchState()
    {
        if (Input.touchCount > 0)
        {
            var touch = Input.GetTouch(0);
            // Began, Stationary and Moved count as touching; any other phase returns false.
            if (touch.phase == TouchPhase.Began)
                return true;
            if (touch.phase == TouchPhase.Stationary)
                return true;
            if (touch.phase == TouchPhase.Moved)
                return true;
            if (touch.phase == TouchPhase.Canceled)
                return false;
            if (touch.phase == TouchPhase.Ended)
                return false;
        }
        return false;
    }

    public static string GetFirstName(string fullName)
    {
        if(string.IsNullOrEmpty(fullName))
            return string.Empty;

        // Splits on single spaces, so a leading space makes the first element empty and the result
        // "".
        var names = fullName.Split(' ');

        if(names.Length > 0)
            return names[0];

        return string.Empty;
    }
}

/*
 * Holds a level number that only its private setter changes.
 */
using UnityEngine;

public class Data{
    private int level=0;
    private void SetLevel(int lv)
    {
        level = lv;
    }
}

/*
 * Holds a single static method that takes no arguments and does nothing.
 */
using UnityEngine;

public class ReflectionTest
{
    public static void RefectionTestFunc()
    {
    }
}

/*
 * Serializable tuning values: three spawn-time coefficients, stopHormingTime (default 1000) and
 * twenty spawnNumIncrementTime entries.
 */
using UnityEngine;
using System;


    [Serializable]
    public class EndlessSettings
{

        public float spawnTimeCoefA;
        public float spawnTimeCoefB;
        public float spawnTimeCoefC;

        public float stopHormingTime = 1000;
        public float[] spawnNumIncrementTime = new float[20];


    }

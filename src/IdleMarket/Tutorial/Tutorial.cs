/*
 * Holds one tutorial's step count and progress. It counts as completed once LastCompletedStep
 * reaches Steps; for example, with 3 steps it is complete at 3. Its progress key is the enum name.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zaltanix.IdleMarket.Tutorial
{
    [Serializable]
    public class Tutorial
    {
        public ETutorial Id;
        public int Steps;

        [ShowInInspector, ReadOnly]
        public int LastCompletedStep;

        [ShowInInspector, ReadOnly]
        public bool IsCompleted => LastCompletedStep >= Steps;

        [HideInInspector]
        public string ProgressId => Id.ToString();
    }
}

/*
 * Smooths input by returning the mean of the last ten values held in a ring buffer. The buffer
 * starts as zeros, so early results are pulled toward zero; a first input of (10, 0, 0) returns
 * (1, 0, 0).
 */
using UnityEngine;
namespace Game {
    public class InputAverager {
        private int index;
        private UnityEngine.Vector3[] controlBuffer = new UnityEngine.Vector3[10];
        private readonly float recipLength;

        public InputAverager() {
            this.recipLength = 1.0f / controlBuffer.Length;
        }

        public UnityEngine.Vector3 update(UnityEngine.Vector3 latestInput) {
            controlBuffer[index++] = latestInput;
            if (index >= controlBuffer.Length) {
                index = 0;
            }
            Vector3 total = Vector3.zero;
            for (int i = 0; i < controlBuffer.Length; ++i) {
                total += controlBuffer[i];
            }
            total *= recipLength;
            return total;
        }
    }
}

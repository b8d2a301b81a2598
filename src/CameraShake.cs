/*
 * Shakes a Cinemachine camera through its Perlin noise stage. Setting ShakeElapsedTime above zero
 * starts a shake. Each frame then applies ShakeAmplitude and ShakeFrequency and subtracts
 * deltaTime, and once the countdown runs out the amplitude is set to zero.
 */
using Cinemachine;
using UnityEngine;

namespace Talrovio.GH
{
    /// <summary>
    /// 相机抖动
    /// </summary>
    public class CameraShake : MonoBehaviour
    {
        /// <summary>
        /// 抖动持续时间
        /// </summary>
        public float ShakeDuration = 0.3f;
        /// <summary>
        /// 波动幅度
        /// </summary>
        public float ShakeAmplitude = 1.2f;
        /// <summary>
        /// 波动频率
        /// </summary>
        public float ShakeFrequency = 2.0f;

        /// <summary>
        /// 剩余抖动时间
        /// </summary>
        public float ShakeElapsedTime = 0f;

        /// <summary>
        /// 相机虚拟组件
        /// </summary>
        public CinemachineVirtualCamera VirtualCamera;

        /// <summary>
        /// 相机虚拟组件噪音属性
        /// </summary>
        private CinemachineBasicMultiChannelPerlin virtualCameraNoise;

        void Start()
        {
            if (VirtualCamera != null)
            {
                // Looked up once; if the camera has no Perlin noise stage this stays null and
                // Update does nothing.
                virtualCameraNoise = VirtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
            }
        }

        void Update()
        {
            if (VirtualCamera != null && virtualCameraNoise != null)
            {
                if (ShakeElapsedTime > 0)
                {
                    virtualCameraNoise.m_AmplitudeGain = ShakeAmplitude;
                    virtualCameraNoise.m_FrequencyGain = ShakeFrequency;

                    ShakeElapsedTime -= Time.deltaTime;
                }
                else
                {
                    // Zero amplitude is enough to stop the noise, so the frequency is left as it
                    // is.
                    virtualCameraNoise.m_AmplitudeGain = 0f;
                    // Clears the overshoot, for example a countdown that ended at -0.01 after the
                    // last frame.
                    ShakeElapsedTime = 0f;
                }
            }
        }
    }
}

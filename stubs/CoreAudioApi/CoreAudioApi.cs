// Stand-in for CoreAudioApi, the wrapper of Windows' Core Audio API, and for the machine's default
// audio output behind it. Setting the level or the mute state here is what the volume keys do on
// a real machine: it changes the state and notifies the subscribers on the setter's thread.
using System;

namespace CoreAudioApi
{
    public enum EDataFlow
    {
        eRender
    }

    public enum ERole
    {
        eMultimedia
    }

    public delegate void AudioEndpointVolumeNotificationDelegate(AudioVolumeNotificationData data);

    public class AudioVolumeNotificationData
    {
        public AudioVolumeNotificationData(float masterVolume, bool muted)
        {
            MasterVolume = masterVolume;
            Muted = muted;
        }

        public float MasterVolume { get; private set; }
        public bool Muted { get; private set; }
    }

    public class MMDeviceEnumerator
    {
        // The machine has one default render endpoint, whichever enumerator asks for it.
        private static readonly MMDevice s_DefaultRender = new MMDevice();

        public MMDevice GetDefaultAudioEndpoint(EDataFlow dataFlow, ERole role)
        {
            return s_DefaultRender;
        }
    }

    public class MMDevice
    {
        private readonly AudioEndpointVolume m_AudioEndpointVolume = new AudioEndpointVolume();

        public AudioEndpointVolume AudioEndpointVolume
        {
            get
            {
                return m_AudioEndpointVolume;
            }
        }
    }

    public class AudioEndpointVolume : IDisposable
    {
        private float m_MasterVolumeLevelScalar = 1;
        private bool m_Mute;

        public event AudioEndpointVolumeNotificationDelegate OnVolumeNotification;

        public float MasterVolumeLevelScalar
        {
            get
            {
                return m_MasterVolumeLevelScalar;
            }
            set
            {
                m_MasterVolumeLevelScalar = value;
                Notify();
            }
        }

        public bool Mute
        {
            get
            {
                return m_Mute;
            }
            set
            {
                m_Mute = value;
                Notify();
            }
        }

        private void Notify()
        {
            OnVolumeNotification?.Invoke(new AudioVolumeNotificationData(m_MasterVolumeLevelScalar, m_Mute));
        }

        public void Dispose()
        {
            OnVolumeNotification = null;
        }
    }
}

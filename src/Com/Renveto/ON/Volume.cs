/*
 * Sets the device music stream volume as a percentage of its maximum and routes the hardware
 * volume keys to that stream.
 */
using Android.Content;
using Android.Media;
using System;

namespace com.renveto.on
{
    public static class Volume
    {
        public static int MusicVolume
        {
            set
            {

                // isNeedUpdate blocks re-entry while a change is being applied.
                if (isNeedUpdate)
                {
                    isNeedUpdate = false;
                    AudioManager audioManager = (AudioManager)Shared.Application.Activity.GetSystemService(Context.AudioService);
                    // Scales the percentage to the stream's step range: 50 with a maximum of 15
                    // gives 7.5, truncated to step 7.
                    float musicVolume = value * 1.0f / 100 * audioManager.GetStreamMaxVolume(Stream.Music);
                    audioManager.SetStreamVolume(Stream.Music, (int)musicVolume, 0);
                    isNeedUpdate = true;
                }
            }
        }
        private static bool isNeedUpdate = true;
        public static Action<int> VolumeChange;

        public static void Init()
        {
            Shared.Application.Activity.VolumeControlStream = Stream.Music;
        }
    }
}

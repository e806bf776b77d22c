/*
 * Wraps OpenAL and ALUT in static methods. Init starts ALUT, loads five WAV files into buffer and
 * source pairs, and hands each index to static fields in Helicopter and Game1, which later pass it
 * to Play, SetPitch, SetGain or IsPlaying. Each of those ignores a negative index, so a sound that
 * failed to load stays silent. KillALData deletes all pairs and shuts ALUT down;
 * Game1.UnloadContent calls it.
 */
using System;
using System.Collections.Generic;
using Tao.OpenAl;

namespace HeliChain
{
    class Sound : IDisposable
    {
        //setup variables
        static List<int> buffer;
        static List<int> source;

        static float[] sourcePosition = new float[3];
        static float[] sourceVelocity = new float[3];

        static float[] listenerPosition = new float[3];
        static float[] listenerVelocity = new float[3];
        /// <summary>
        /// Faces down negative Z with positive Y up.
        /// </summary>
        static float[] listenerOrientation = new float[] { 0, 0, -1, 0, 1, 0 };

        public static bool Init()
        {
            Tao.OpenAl.Alut.alutInit();
            
            // Clear Error Code
            Al.alGetError();
            
            buffer = new List<int>();
            source = new List<int>();
            
            // Only the engine sound loops; the others play once per Play call.
            int soundIndex = LoadSound("heli_flaps.wav", Al.AL_TRUE);
            Helicopter.EngineSoundIndex = soundIndex;
            
            soundIndex = LoadSound("close.wav", Al.AL_FALSE);
            Helicopter.ClawCloseSoundIndex = soundIndex;
            
            soundIndex = LoadSound("open.wav", Al.AL_FALSE);
            Helicopter.ClawOpenSoundIndex = soundIndex;

            soundIndex = LoadSound("turbo.wav", Al.AL_FALSE);
            Helicopter.TurboSoundIndex = soundIndex;

            soundIndex = LoadSound("levelComplete.wav", Al.AL_FALSE);
            Game1.LevelCompleteSoundIndex = soundIndex;
            // Only the last load decides the result; earlier failures just leave -1 in their index
            // fields.
            if (soundIndex == -1)
            {
                return false;
            }
            return true;
        }

        private static int LoadSound(string path, int EnableLoop)
        {            
            int format, size;
            byte[] music = null;
            int frequency;
            int loop;
            // A slot is reserved first, so indexes match list positions even if loading fails; a
            // failed slot keeps 0, or the buffer made before the failure, and is still deleted on
            // shutdown.
            buffer.Add(0);
            source.Add(0);
            int index = buffer.Count - 1;

            #region load into openal
            int bufferId;
            int sourceId;

            //create a buffer

            Al.alGenBuffers(1, out bufferId);

            if (Al.alGetError() != Al.AL_NO_ERROR)
            {
                return -1;
            }
            buffer[index] = bufferId;
            string validPath = Game1.GetValidPath(path);
            if (validPath == null) return -1;

            Alut.alutLoadWAVFile(validPath, out format, out music, out size, out frequency, out loop);

            //check load result (NOTE: the program will stop with an access violation if the files are not valid!)
            if (music == null)
            {
                return -1;
            }

            //fill it with the sound data
            Al.alBufferData(bufferId, format, music, size, frequency);

            //unload the wav file
            Alut.alutUnloadWAV(format, out music, size, frequency);


            // The WAV data was already unloaded after alBufferData copied it into the buffer, so
            // only the source remains to set up.
            Al.alGenSources(1, out sourceId);


            if (Al.alGetError() != Al.AL_NO_ERROR)
            {
                return -1;
            }

            // The source plays this buffer at normal pitch and half gain, at the origin with no
            // velocity.
            Al.alSourcei(sourceId, Al.AL_BUFFER, bufferId);
            Al.alSourcef(sourceId, Al.AL_PITCH, 1.0f);
            Al.alSourcef(sourceId, Al.AL_GAIN, 0.5f);
            Al.alSourcefv(sourceId, Al.AL_POSITION, sourcePosition);
            Al.alSourcefv(sourceId, Al.AL_VELOCITY, sourceVelocity);
            Al.alSourcei(sourceId, Al.AL_LOOPING, EnableLoop);


            // One check covers all the source settings above.
            if (Al.alGetError() != Al.AL_NO_ERROR)
            {
                return -1;
            }
            source[index] = sourceId;
            #endregion
            return index;
        }

        /// <summary>
        /// Takes effect on the source at once, even while it plays.
        /// </summary>
        public static void SetPitch(int SoundIndex, float Pitch)
        {
            if (SoundIndex < 0) return;
            Al.alSourcef(source[SoundIndex], Al.AL_PITCH, Pitch);

        }

        public static void SetGain(int SoundIndex, float Gain)
        {
            if (SoundIndex < 0) return;
            Al.alSourcef(source[SoundIndex], Al.AL_GAIN, Gain);

        }

        public static void Play(int SoundIndex)
        {
            if (SoundIndex < 0) return;
            Al.alSourcePlay(source[SoundIndex]);
        }

        /// <summary>
        /// True only while the source state is AL_PLAYING; paused or stopped sources give false.
        /// </summary>
        public static bool IsPlaying(int SoundIndex)
        {
            if (SoundIndex < 0) return false;
            int state = 0;
            Al.alGetSourcei(source[SoundIndex], Al.AL_SOURCE_STATE, out state);
            return state == Al.AL_PLAYING;            
        }

        public static void KillALData()
        {
            for (int i = 0; i < buffer.Count; i++)
            {
                int b = buffer[i];
                int s = source[i];
                // A buffer still attached to a source cannot be deleted, so the source goes first.
                Al.alDeleteSources(1, ref s);
                Al.alDeleteBuffers(1, ref b);
            }
            Alut.alutExit();
        }

        /// <summary>
        /// Sets the listener at the origin, at rest, with the orientation above.
        /// </summary>
        static void SetListenerValues()
        {
            Al.alListenerfv(Al.AL_POSITION, listenerPosition);
            Al.alListenerfv(Al.AL_VELOCITY, listenerVelocity);
            Al.alListenerfv(Al.AL_ORIENTATION, listenerOrientation);
        }

        /// <summary>
        /// Same cleanup as KillALData, reached only through the IDisposable interface.
        /// </summary>
        void IDisposable.Dispose()
        {
            KillALData();
        }
    }

}

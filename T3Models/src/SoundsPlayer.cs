/*
 * Plays the program's short feedback sounds, each from its own wav file in a sounds folder. One
 * shared instance holds one SoundPlayer per event and is handed out by GetSoundsPlayer. Each Play
 * method first gets the settings from Options and plays only when SoundOn is true, so every call
 * goes through the settings singleton and, through it, the current student.
 */
using System.Media;

namespace T3Models
{
    internal class SoundsPlayer
    {
        private SoundPlayer pausePlayer;
        private SoundPlayer resumePlayer;
        private SoundPlayer typingPlayer;
        private SoundPlayer endPlayer;
        private SoundPlayer restartPlayer;
        private SoundPlayer stopPlayer;
        private SoundPlayer errorPlayer;
        private SoundPlayer notifyPlayer;

        /// <summary>
        /// Built once, when the class is first used; the constructor is private, so all callers
        /// share these eight players.
        /// </summary>
        private static SoundsPlayer player = new SoundsPlayer();


        private SoundsPlayer()
        {
            // The locations are relative paths, so the files are looked up from the process's
            // current directory. Setting SoundLocation reads no file; Play loads it on first use.
            pausePlayer = new SoundPlayer()
            {
                SoundLocation = @"sounds/pause.wav"
            };
            resumePlayer = new SoundPlayer()
            {
                SoundLocation = @"sounds/resume.wav"
            };
            typingPlayer = new SoundPlayer()
            {
                SoundLocation = @"sounds/type.wav"
            };
            endPlayer = new SoundPlayer()
            {
                SoundLocation = @"sounds/end.wav"
            };
            restartPlayer = new SoundPlayer()
            {
                SoundLocation = @"sounds/restart.wav"
            };
            errorPlayer = new SoundPlayer()
            {
                SoundLocation = @"sounds/error.wav"
            };
            notifyPlayer = new SoundPlayer()
            {
                SoundLocation = @"sounds/notify.wav"
            };
            stopPlayer = new SoundPlayer()
            {
                SoundLocation = @"sounds/stop.wav"
            };
        }


        /// <summary>
        /// Gets the player.
        /// </summary>
        /// <returns>
        ///  The player.
        /// </returns>
        public static SoundsPlayer GetSoundsPlayer() { return player; }


        /// <summary>
        /// Plays notificaiton sound.
        /// </summary>
        public void PlayNotifySound()
        {
            // SoundOn is read on every call, so turning sound off takes effect at once. If no
            // settings are loaded yet, this call makes Options load them first.
            if (Options.GetSettings().SoundOn)
                notifyPlayer.Play();
        }


        /// <summary>
        /// Plays error sound
        /// </summary>
        public void PlayErrorSound()
        {
            if (Options.GetSettings().SoundOn)
                errorPlayer.Play();
        }


        /// <summary>
        /// Plays pause sound
        /// </summary>
        public void PlayPauseSound()
        {
            if (Options.GetSettings().SoundOn)
                pausePlayer.Play();
        }


        /// <summary>
        /// Plays the resume sound
        /// </summary>
        public void PlayResumeSound()
        {
            if (Options.GetSettings().SoundOn)
                resumePlayer.Play();
        }


        /// <summary>
        /// Plays the restart sound.
        /// </summary>
        public void PlayRestartSound()
        {
            if (Options.GetSettings().SoundOn)
                restartPlayer.Play();
        }


        /// <summary>
        /// Plays the typing sound.
        /// </summary>
        public void PlayTypingSound()
        {
            if (Options.GetSettings().SoundOn)
                typingPlayer.Play();
        }


        /// <summary>
        /// Plays the end sound.
        /// </summary>
        public void PlayEndSound()
        {
            if (Options.GetSettings().SoundOn)
                endPlayer.Play();
        }


        /// <summary>
        /// Plays the Stop sound
        /// </summary>
        public void PlayStopSound()
        {
            // As in the other methods, Play returns at once and the sound plays on another thread.
            if (Options.GetSettings().SoundOn)
                stopPlayer.Play();
        }


    }
}

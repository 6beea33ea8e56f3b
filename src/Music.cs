using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

namespace HyperShip
{
    /// <summary>
    /// Holds one playlist shared by all instances, since the four songs are static and each
    /// constructor reloads them; the media player itself is a single global device driven from
    /// Update.
    /// </summary>
    public class Music //The objects of this class represent the array of songs that can be played and all music methods and fields
    {   
        #region Types
        public enum PlayState         //This enum represents the different states that the music can be in
        {
            Playing = 1,
            Paused = 2,
            Stopped = 3,
            Resume = 4,
        }

        public enum VolumeLevel        //This enum represents the different volume levels that can be set for the music
        {
            Off = 0,
            One = 1,
            Two = 2,
            Three = 3,
            Four = 4,
            Five = 5
        }
        #endregion

        #region Default Fields
        /// <summary>
        /// Static, so a second Music object overwrites these with fresh loads rather than keeping
        /// its own copies.
        /// </summary>
        private static Song levelMusic1,levelMusic2,levelMusic3,menuMusic1;
        #endregion

        #region Private Fields
        private PlayState currentPlayState;
        private MediaState previousMediaState;
        private Song currentPlayingSong;
        /// <summary>
        /// previousSongNumber cycles 0, 1, 2, 0 and decides which level track comes next, while
        /// songNumber holds the value Update reads when the current track ends.
        /// </summary>
        private int songNumber, previousSongNumber;             //Song number lets us know which song to load while previousSongNumber lets us know which song was just playing
        #endregion 

        #region Public Fields
        public VolumeLevel CurrentMusicVolumeLevel;             //Current level of the volume for the music
        public VolumeLevel CurrentSoundEffectVolumeLevel;       //Current leve of the volume for the sound effects
        public PlayState CurrentPlayState;                      //Current state the music is in.
        #endregion

        //Method: Music()
        //Pre: Content Manager
        //Post: Music object initialized
        //Desc: Constructor method used to load initial variables and assets for the music object
        public Music(ContentManager content)
        {
            // Menu music loops on its own; SetSong turns repeating off for level tracks so Update
            // can chain them.
            MediaPlayer.IsRepeating = true;
            MediaPlayer.IsShuffled = false;
            CurrentMusicVolumeLevel = VolumeLevel.Two;
            CurrentSoundEffectVolumeLevel = VolumeLevel.Three;
            SetMusicVolume();

            menuMusic1 = content.Load<Song>(@"Audio\HypershipMenu");
            levelMusic1 = content.Load<Song>(@"Audio\Hypership1");
            levelMusic2 = content.Load<Song>(@"Audio\Hypership2");
            levelMusic3 = content.Load<Song>(@"Audio\Hypership3");

            CurrentPlayState = PlayState.Stopped;
            previousMediaState = MediaState.Stopped;
            previousSongNumber = 0;

            // Selecting the menu song and then stopping leaves the object idle but ready, so a
            // later Play() starts the menu track.
            SetSong(0);
            Stop();
        }

        //Method: SetSong()
        //Pre: The number of the song we want to set the music to
        //Post: The song number is set for that song
        //Desc: This method allows us to set the current song that the music is using so we can handle it
        //      in the update loop
        public void SetSong(int newSongNumber)
        {
            songNumber = newSongNumber;
            // Any level number 1 to 3 behaves the same: the requested number is ignored and the
            // next track in rotation is picked from previousSongNumber. Numbers outside 0 to 3
            // change songNumber but leave the current song and repeat flag unchanged.
            switch (newSongNumber)
            {
                case 0:
                    MediaPlayer.IsRepeating = true;
                    currentPlayingSong = menuMusic1;
                    break;
                case 1 :
                case 2:
                case 3:
                    MediaPlayer.IsRepeating = false;
                    // Rotation example: with previousSongNumber 0 the first call picks levelMusic1
                    // and stores songNumber 2 and previous 1; the next call picks levelMusic2 (3,
                    // 2); the next picks levelMusic3 (1, 0); then it wraps.
                    if (previousSongNumber == 0)
                    {
                        currentPlayingSong = levelMusic1;
                        songNumber = 2;
                        previousSongNumber = 1;
                    }
                    else if (previousSongNumber == 1)
                    {
                        currentPlayingSong = levelMusic2;
                        songNumber = 3;
                        previousSongNumber = 2;
                    }
                    else
                    {
                        currentPlayingSong = levelMusic3;
                        songNumber = 1;
                        previousSongNumber = 0;
                    }
                    // Clearing this stops Update from treating the stop before the new track as
                    // the end of a track and skipping ahead a second time.
                    previousMediaState = MediaState.Stopped;
                    break;
            }
        }

        //Method: SetMusicVolume()
        //Pre: Music object defined
        //Post: The actual music volume is set to the current position on the volume bar.
        //Desc: This method allows us to set the actual music volume value according to what position the
        //      it is in on the on-screen volume bar. i.e. if we are on position 3 out of the five positions
        //      then the volume is set to 0.5
        public void SetMusicVolume()
        {
            // Maps the five menu steps onto an uneven curve, 0.1, 0.25, 0.5, 0.75, 1, so the lower
            // steps stay quieter; values outside the enum leave the volume as it was.
            switch (CurrentMusicVolumeLevel)
            {
                case VolumeLevel.Off:
                    MediaPlayer.Volume = 0f;
                    break;
                case VolumeLevel.One:
                    MediaPlayer.Volume = 0.1f;
                    break;
                case VolumeLevel.Two:
                    MediaPlayer.Volume = 0.25f;
                    break;
                case VolumeLevel.Three:
                    MediaPlayer.Volume = 0.5f;
                    break;
                case VolumeLevel.Four:
                    MediaPlayer.Volume = 0.75f;
                    break;
                case VolumeLevel.Five:
                    MediaPlayer.Volume = 1f;
                    break;
            }
        }

        //Method: SetSoundEffectVolume()
        //Pre: Music object and soundEffectVolume defined
        //Post: The soundEffectVoulume is set to the current position on the volume bar.
        //Desc: This method allows us to set the actual sound effect volume value according to what position the
        //      it is in on the on-screen volume bar. i.e. if we are on position 3 out of the five positions
        //      then the volume is set to 1
        public void SetSoundEffectVolume(AudioCategory soundEffectCategory)
        {
            // Sound effects use a different scale from music: step Three is 1.0, and Four and Five
            // go above 1.0 to 1.5 and 2.0.
            switch (CurrentSoundEffectVolumeLevel)
            {
                case VolumeLevel.Off:
                    soundEffectCategory.SetVolume(0f);
                    break;
                case VolumeLevel.One:
                    soundEffectCategory.SetVolume(0.1f);
                    break;
                case VolumeLevel.Two:
                    soundEffectCategory.SetVolume(0.5f);
                    break;
                case VolumeLevel.Three:
                    soundEffectCategory.SetVolume(1f);
                    break;
                case VolumeLevel.Four:
                    soundEffectCategory.SetVolume(1.5f);
                    break;
                case VolumeLevel.Five:
                    soundEffectCategory.SetVolume(2f);
                    break;
            }
        }


        //Method: Update()
        //Pre: Music objecf defined
        //Post: Music is updated according to its specific logic
        //Desc: This method is used to handle the logic of the music after a delta time has passed
        public void Update()
        {
            switch (CurrentPlayState)
            {
                case PlayState.Playing:
                    // Only level tracks chain; repeating menu music is never advanced here.
                    if (!MediaPlayer.IsRepeating)
                    {
                        // A stop counts as the end of a track only on the frame where the player
                        // goes from Playing to Stopped, so a track that was already stopped does
                        // not start the next one every frame.
                        if (MediaPlayer.State == MediaState.Stopped && previousMediaState == MediaState.Playing)
                        {
                            previousMediaState = MediaState.Stopped;
                            if (songNumber == 1)
                            {
                                SetSong(2);
                            }
                            else if (songNumber == 2)
                            {
                                SetSong(3);
                            }
                            else if (songNumber == 3)
                            {
                                SetSong(1);
                            }
                            // Play() after SetSong starts the new track straight away and keeps
                            // CurrentPlayState at Playing.
                            Play();
                        }
                    }
                    break;
                case PlayState.Paused:
                    // Checking the player state first means Pause and Stop are sent to the media
                    // player once rather than on every frame.
                    if (MediaPlayer.State != MediaState.Paused)
                    {
                        MediaPlayer.Pause();
                    }
                    break;
                case PlayState.Stopped:
                    if (MediaPlayer.State != MediaState.Stopped)
                    {
                        MediaPlayer.Stop();
                    }
                    break;
                case PlayState.Resume:
                    if (MediaPlayer.State != MediaState.Playing)
                    {
                        MediaPlayer.Resume();
                        // Resume is a one-shot request: once it reaches the player, the state goes
                        // back to Playing so track chaining starts again.
                        CurrentPlayState = PlayState.Playing;
                    }
                    break;
            }

            // Recorded last, after any Play call, so on the next frame the stop test compares
            // against the state at the end of this one.
            previousMediaState = MediaPlayer.State;
        }

        //Method: Play()
        //Pre: Music object is defined
        //Post: Song is playing through media player and playstate is set to playing
        //Desc: This method plays the music and sets the PlayState to Playing
        public void Play()
        {
            MediaPlayer.Play(currentPlayingSong);
            CurrentPlayState = PlayState.Playing;
        }

        //Method: Stop()
        //Pre: Music object is defined
        //Post: Song is stopped through media player and playstate is set to stopped
        //Desc: This method stops the music and sets the PlayState to Stopped
        public void Stop()
        {
            MediaPlayer.Stop();
            CurrentPlayState = PlayState.Stopped;
        }

        //Method: Pause()
        //Pre: Music object is defined
        //Post: playstate is set to paused
        //Desc: This method sets the Music's PlayState to Paused
        public void Pause()
        {
            // Only records the request; the media player is paused in the next Update.
            CurrentPlayState = PlayState.Paused;
        }

        //Method: Resume()
        //Pre: Music object is defined
        //Post: playstate is set to resume
        //Desc: This method sets the Music's PlayState to Resume
        public void Resume()
        {
            CurrentPlayState = PlayState.Resume;
        }

    }
}

/*
 * Plays one audio file over and over on the calling thread until another thread resets
 * isNotAskedToStop. Each pass loads the file, starts playback, sleeps intervalSecond seconds and
 * disposes the player. The stop event is polled only between passes, so a stop request can take up
 * to one full interval to take effect. Any exception is shown in a message box and ends the loop.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Threading;
using System.Runtime.Serialization.Formatters.Binary;
using GalmeLio;
using Microsoft.DirectX.AudioVideoPlayback;

namespace GalmeLio
{
     public class PlaySound
     {
          public string filePathName_Audio;
          public int intervalSecond=10;
          public  ManualResetEvent  isNotAskedToStop= new ManualResetEvent(true);

          public PlaySound()
          {
          }
     
          public void PlaySoundFileInThread()
          {
               Microsoft.DirectX.AudioVideoPlayback.Audio audio=null;
               try
               {
                    // WaitOne with a zero timeout only tests the event. Calling Reset from another
                    // thread ends the loop at the next check.
                    while(isNotAskedToStop.WaitOne(0,true))
                    {
                         audio= new Microsoft.DirectX.AudioVideoPlayback.Audio(filePathName_Audio,true);
                         audio.Play();
                         // With the default 10, a new pass starts about every 10 seconds, plus the
                         // time taken to load the file.
                         Thread.Sleep(intervalSecond*1000);
                         audio.Dispose();
                    }
               }
               catch(Exception err)
               {
                     System.Windows.Forms.MessageBox.Show  (err.Message);
                     if(audio!=null) audio.Dispose();
               }

          }


     }

}

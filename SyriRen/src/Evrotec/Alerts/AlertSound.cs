/*
 * Plays an alert sound through one SoundPlayer per instance, either blocking the caller or on a
 * background thread. Subclasses supply the sound, can veto play through CanPlaySound, and can
 * extend PrepareToPlay. m_lock and m_asyncSoundThread together keep plays on one instance from
 * overlapping: a call that finds either one busy returns without playing. Errors raised inside a
 * play are logged, not thrown.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.Media;
using System.Threading;
using SyriRen.Logging;

namespace SyriRen.Evrotec.Alerts
{
	public abstract class AlertSound
	{
		private string m_id;
		private string m_displayName;
		private volatile Thread m_asyncSoundThread;
		private object m_lock = new object();
		private SoundPlayer m_player = new SoundPlayer();

		public AlertSound()
		{
		}

		public AlertSound(string soundId)
		{
			m_id = soundId;
		}

		public AlertSound(string soundId, string soundDisplayName)
		{
			m_id = soundId;
			m_displayName = soundDisplayName;
		}

		public string Id
		{
			get
			{
				return m_id;
			}
		}

		public string DisplayName
		{
			get
			{
				return m_displayName;
			}

			set
			{
				m_displayName = value;
			}
		}

		protected SoundPlayer Player
		{
			get
			{
				return m_player;
			}
		}

		public virtual bool CanPlaySound
		{
			get
			{
				return true;
			}
		}

		protected virtual void PrepareToPlay()
		{
			// Stop playing in case we're in the middle of playing
			m_player.Stop();
		}

		public virtual void PlaySync()
		{
			// TryEnter does not wait, so while a blocking play or the background thread holds
			// m_lock this call returns at once.
			if (CanPlaySound && Monitor.TryEnter(m_lock))
			{
				try
				{
					// Non-null means PlayAsync has made a thread that may not have taken m_lock
					// yet; skipping here covers that gap.
					if (m_asyncSoundThread == null)
					{
						PrepareToPlay();
						m_player.PlaySync();
					}
				}
				catch (Exception ex)
				{
					(G.EvrotecEventLog).Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "AlertSound: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex));
				}
				finally
				{
					Monitor.Exit(m_lock);
				}
			}
		}

		public virtual void PlayAsync()
		{
			if (CanPlaySound && Monitor.TryEnter(m_lock))
			{
				try
				{
					if (m_asyncSoundThread == null)
					{
						PrepareToPlay();
						// The thread waits on m_lock until the finally below releases it, then
						// plays while holding it.
						m_asyncSoundThread = new Thread(PlayAsyncThread);
						m_asyncSoundThread.Name = "AlertSound.PlayAsyncThread";
						m_asyncSoundThread.IsBackground = true;
						lock (G.Lock_ThreadCreation)
						{
							m_asyncSoundThread.Start();
						}
					}
				}
				catch (Exception ex)
				{
					(G.EvrotecEventLog).Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "AlertSound: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex));
				}
				finally
				{
					Monitor.Exit(m_lock);
				}
			}
		}

		private void PlayAsyncThread()
		{
			lock (m_lock)
			{
				try
				{
					m_player.PlaySync();
				}
				catch (Exception ex)
				{
					(G.EvrotecEventLog).Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "AlertSound: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex));
				}
				// Cleared after the catch, so a failed play still lets the next PlayAsync start a
				// thread.
				m_asyncSoundThread = null;
			}
		}
	}
}

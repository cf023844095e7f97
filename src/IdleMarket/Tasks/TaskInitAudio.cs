/*
 * A task that sets the effects and music volumes to 0 or 1 from each category's stored mute flag,
 * starts a random music track, and then completes synchronously. After it runs, the volumes match
 * the saved mute settings.
 */
using Zaltanix.Core.Game.Audio;
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Tasks
{
	public class TaskInitAudio : Task
	{
		[Inject] private AudioSystem _audioSystem;
		[Inject] private DiContainer _container;

		protected override void DoStart()
		{
			InitializeSounds();
			Complete();
		}

		private void InitializeSounds()
		{
			bool effectsMute = _audioSystem.IsMute(AudioSystem.ECategory.Effect);
			_audioSystem.SetVolume(AudioSystem.ECategory.Effect, effectsMute ? 0 : 1, 0);
			bool musicMute = _audioSystem.IsMute(AudioSystem.ECategory.Music);
			_audioSystem.SetVolume(AudioSystem.ECategory.Music, musicMute ? 0 : 1, 0);
			_audioSystem.PlayRandomMusic();
		}
	}
}

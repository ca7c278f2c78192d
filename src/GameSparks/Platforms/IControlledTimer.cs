/*
 * Extends the GameSparks timer interface with an Update method taking a tick count.
 */
namespace GameSparks.Platforms{
	public interface IControlledTimer : IGameSparksTimer{
		void Update(long ticks);
	}
}

// Stand-in for the realtime-multiplayer service (no network here): a room fills at once with one other participant, who sends back every message it receives.
using System;

namespace RealtimeMultiplayer
{
	public interface IRealTimeListener
	{
		void OnRoomConnected(bool success);
		void OnMessageReceived(bool reliable, string senderId, byte[] data);
	}

	public static class RealTime
	{
		public const string SelfId = "p_1", OtherId = "p_2";
		static IRealTimeListener listener;
		public static bool IsConnected => listener != null;
		public static string LastRoom { get; private set; }
		public static void CreateQuickGame(int minOpponents, int maxOpponents, uint variant, IRealTimeListener l) => Join("quick" + variant, l);
		public static void Join(string room, IRealTimeListener l) { LastRoom = room; listener = l; l.OnRoomConnected(true); }
		public static void SendMessage(bool reliable, string participantId, byte[] data) { if (participantId == OtherId) listener?.OnMessageReceived(reliable, OtherId, data); }
	}
}

/// <summary>
/// One side of a realtime match, known only by its service id.
/// </summary>
public class Participant
{
	public string ParticipantId { get; private set; }

	public Participant (string participantId)
	{
		ParticipantId = participantId;
	}
}

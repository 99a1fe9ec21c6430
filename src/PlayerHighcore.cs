/// <summary>
/// An empty serializable type with no fields or members of its own.
/// </summary>
public class PlayerHighcore : SerializableClass
{
}

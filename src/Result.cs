/// <summary>
/// The answer of an asynchronous call: a value, or an error.
/// </summary>
public class Result<T>
{
	readonly string error;

	public Result(T value, string error)
	{
		this.value = value;
		this.error = error;
	}

	public T value { get; private set; }

	// A failed call may come without an error text, so a missing value counts as an error too.
	public bool HasError
	{
		get { return error != null || value == null; }
	}
}

/// <summary>
/// Holds the country and city fields of a location lookup, valid only when status equals "success".
/// </summary>
public class Country : SerializableClass
{
	public string status;

	public string country;
	public string countryCode;
	public string city;

	public Country ()
	{

	}

	public bool IsValid {
		get {
			return this.status == "success";
		}
	} 
}

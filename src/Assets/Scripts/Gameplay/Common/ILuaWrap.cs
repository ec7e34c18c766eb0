/// <summary>
/// Interface with one parameterless Register method for implementers to provide.
/// </summary>
public interface ILuaWrap
{
	void Register();
}

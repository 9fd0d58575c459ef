/// <summary>
/// Its private constructor is the one SingletonBase's reflection invokes.
/// </summary>
public sealed class Singleton : DallaVo.SingletonBase<Singleton>
{
	private Singleton ()
	{
	}
}

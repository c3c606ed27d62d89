/// <summary>
/// Unordered pair of strings: equality and both CompareTo overloads match either order, so (x, y)
/// equals (y, x), and the hash adds both halves so swapped pairs hash alike.
/// </summary>
public class BombPair
{
	public string a;
	public string b;

	public BombPair(string pa, string pb)
	{
		a = pa;
		b = pb;
	}

	public override bool Equals(object obj)
	{
		BombPair pair = obj as BombPair;
		return pair != null && CompareTo(pair);
	}

	public override int GetHashCode()
	{
		return a.GetHashCode() + b.GetHashCode();
	}

	public bool CompareTo(BombPair pair)
	{
		bool result = false;
		result = (result || (pair.a == a && pair.b == b));
		return result || (pair.a == b && pair.b == a);
	}

	public bool CompareTo(string pa, string pb)
	{
		bool result = false;
		result = (result || (pa == a && pb == b));
		return result || (pa == b && pb == a);
	}
}

/// <summary>
/// Holds one currency reward: the currency ID and name, the transaction ID and the amount. All four
/// are set only in the constructor and exposed read-only.
/// </summary>
public class VirtualCurrencyReward
{
	string currencyId;
	string currencyName;
	string transactionId;
	int reward;
	public VirtualCurrencyReward (string initCurrencyId, string initCurrencyName, string initCurrencyTransaction, int initReward)
	{
		currencyId = initCurrencyId;
		currencyName = initCurrencyName;
		transactionId = initCurrencyTransaction;
		reward = initReward;
	}

	public string CurrencyId
	{
		get{ return currencyId;}
	}

	public string CurrencyName
	{
		get{ return currencyName;}
	}

	public string TransactionId
	{
		get{ return transactionId;}
	}

	public int Reward
	{
		get{ return reward;}
	}
}

// The player's wallet: its coin mint multiplies coin rewards by the mint value.
public class Wallet
{
	private static int coinMintValue = 1;

	public static int GetCoinMintValue()
	{
		return coinMintValue;
	}

	public static void SetCoinMintValue(int value)
	{
		coinMintValue = value;
	}
}

/// <summary>
/// Two IPayVO types: PayCoinVO is empty, and PayMoneyVO holds title, price, coins and give.
/// </summary>
public class PayCoinVO:IPayVO
{

}
public class PayMoneyVO:IPayVO
{
    public string title;
    public int price;
    public int coins;
    public int give;
}

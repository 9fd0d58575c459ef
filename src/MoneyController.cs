/*
 * Keeps one persistent instance that refreshes the currency label after a successful purchase.
 * Each frame, Update polls PurchaseManager's success flag; when it is set, Update writes the
 * formatted currency and clears the flag, so the label refreshes once per purchase. Instance
 * creates a new GameObject with this component when none exists yet. Awake keeps the first
 * instance and destroys the GameObject of any later duplicate.
 */
using UnityEngine;

public class MoneyController : MonoBehaviour {

	#region Singleton
	
	static volatile MoneyController _instance = null;
	static object _lock = new object();
	
	#endregion
	
	
	#region Public fields
	
	public SpriteText currencyTxt;
	
	public SpriteText itemTextOne;
	public SpriteText itemTextTwo;
	public SpriteText itemTextThree;
	public SpriteText itemTextFour;
	public SpriteText itemTextFive;
	
	#endregion
	
	
	#region Private fields
	
	bool pricesRetrieved;
	
	#endregion
	
	MoneyController() {
	}
	
	void Start () {
		//do nothing
	}
	
	void Update () {
		if (PurchaseManager.Instance.PurchaseSuccess)
		{
			// N0 adds group separators and no decimals, so 12345 shows as 12,345 under an en-US
			// culture.
			currencyTxt.Text = DallaVo.CurrencyManager.GetCurrency().ToString("N0");
			PurchaseManager.Instance.PurchaseSuccess = false;
		}
	}
	
	
	#region Class instance
	
	public static MoneyController Instance
	{
		get
		{
			if (_instance == null)
			{
				lock (_lock)
				{
					GameObject singletonObject = new GameObject();
					singletonObject.AddComponent<MoneyController>();
					_instance = singletonObject.GetComponent<MoneyController>();
					singletonObject.name = _instance.GetType().ToString();
				}
			}

			return _instance;
		}
	}
	
	#endregion
	
	
	#region Private methods
	
	void Awake()
	{
		DontDestroyOnLoad(this);
		
		if (_instance != null && _instance != this)
		{
			Destroy(this.gameObject);
			return;
		}
				
		if (_instance == null)
		{
			_instance = GetComponent<MoneyController>();
		}
	}
	
	#endregion
}

/*
 * Lets the player spend saved score on one of three packs with fixed stamina, fuel and cost. Start
 * loads the score, builds the static pack table, which also fills each pack's bars, and writes the
 * costs to labels. Each ClickPac method that the score can afford stores the pack index in
 * NumberSelectPac, shows only that pack's selector and previews the remaining score.
 * SaveScoreBeforeBuy then stores the score minus the cost of the active selector. The widget is
 * shown only while ClickOnPlay_iOS is set and the score is above zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectPac : MonoBehaviour
{	
	/// <summary>
	/// Holds a pack's stamina and fuel on a 0 to 100 scale, plus the two sprites drawn as its bars.
	/// </summary>
	public struct DataForPlayer
	{
		public float            _Stamina;
		public float            _Fuell;							
			
		public UISprite			ForegStamina;
		public UISprite			ForegFuell;					
		
		public DataForPlayer(float stamina_, float fuell_, UISprite foregStamina_, UISprite foregFuell_)
		{					
			_Stamina				=	stamina_;
			_Fuell					=	fuell_;			
					
			ForegStamina			=	foregStamina_;
			ForegFuell				=	foregFuell_;			
					
			// The fill is the value divided by 100, so 55 fills the bar to 0.55.
			ForegStamina.fillAmount	=	stamina_  /	100;
			ForegFuell.fillAmount	=	fuell_ /		100;											
		}

	}
	public		GameObject			WidgetSelect;		
	
	public		GameObject			Selector1;
	public		GameObject			Selector2;
	public		GameObject			Selector3;
	
	public		UILabel				LblMyScore;
	public		UILabel				LblCostPac1;
	public		UILabel				LblCostPac2;
	public		UILabel				LblCostPac3;
		
	public		List<UISprite>		ForegionStaminaPac;
	public		List<UISprite>		ForegionFuellPac;
		
	private		int					tmpScore;		

	/// <summary>
	/// Indexed by NumberSelectPac; it stays null until Start has run.
	/// </summary>
	public static   DataForPlayer[]     ListEffects;
    public static   int                 NumberSelectPac;

    public static   bool                ClickOnPlay_iOS                                             =   false;
        
    private const   int                 CostPac1                                                    =   50;
    private const   int                 CostPac2                                                    =   150;
    private const   int                 CostPac3                                                    =   650;
	
	void Start()
	{
		tmpScore					                =	PlayerPrefsController.LoadIntValue(PlayerPrefsController.KeyPrefsScore);
		
		LblMyScore.text				                =	tmpScore.ToString();

        // Packs 0, 1 and 2 use the first three sprites of each list. A list with fewer than three
        // entries makes the indexer throw here.
        ListEffects                                 =   new DataForPlayer[]
		{
			new DataForPlayer(40.0f,	40.0f, 		ForegionStaminaPac[0],	ForegionFuellPac[0]),
			new DataForPlayer(55.0f,	55.0f, 		ForegionStaminaPac[1],	ForegionFuellPac[1]),
			new DataForPlayer(100.0f,	100.0f,		ForegionStaminaPac[2],	ForegionFuellPac[2]),
		}; 
        
        LblCostPac1.text			                =	CostPac1.ToString();
		LblCostPac2.text			                =	CostPac2.ToString();
		LblCostPac3.text			                =	CostPac3.ToString();		
		NumberSelectPac				                =	0;		
	}
	
	// Update is called once per frame
	void Update ()
	{		
		if(ClickOnPlay_iOS	&&	tmpScore > 0)
        {
			WidgetSelect.SetActive(true);
        }
		else
        {
			WidgetSelect.SetActive(false);
        }
	}

	public void ClickPac1()
	{
		// With 120 saved, pack 2 costs 150, so the result is -30 and nothing changes; pack 1
		// leaves 70.
		int				moneyForBuy							=	tmpScore - CostPac1;
		
		if(moneyForBuy >= 0)
		{
			NumberSelectPac				                    =	0;
						
			Selector1.SetActive(true);
			Selector2.SetActive(false);
			Selector3.SetActive(false);
			
			// Only the label shows the remainder. tmpScore keeps the full score, so clicking
			// another pack prices it against the full amount.
			LblMyScore.text				                    =	moneyForBuy.ToString();			
		}
	}
	
	public void ClickPac2()
	{
		int				moneyForBuy							=	tmpScore - CostPac2;
		if(moneyForBuy >= 0)
		{
			NumberSelectPac				                    =	1;
						
			Selector1.SetActive(false);
			Selector2.SetActive(true);
			Selector3.SetActive(false);     
   
			LblMyScore.text				                    =	moneyForBuy.ToString();			
		}
	}
	
	public void ClickPac3()
	{
		int				moneyForBuy							=	tmpScore - CostPac3;
		if(moneyForBuy >= 0)
		{
			NumberSelectPac				                    =	2;
						
			Selector1.SetActive(false);
			Selector2.SetActive(false);
			Selector3.SetActive(true);

			LblMyScore.text				                    =	moneyForBuy.ToString();			
		}
	}	
	
	public void SaveScoreBeforeBuy()
	{
		int				moneyForBuy							=	tmpScore;
		// The checks run in order, so the last active selector decides the cost. With no selector
		// active, the unchanged score is saved.
		if(Selector1.activeSelf)
		{
			moneyForBuy						                =	tmpScore - CostPac1;
		}	
		if(Selector2.activeSelf)
		{
			moneyForBuy						                =	tmpScore - CostPac2;
		}	
		if(Selector3.activeSelf)
		{
			moneyForBuy						                =	tmpScore - CostPac3;
		}		
		
        PlayerPrefsController.SaveScoreBuy (PlayerPrefsController.KeyPrefsScore, moneyForBuy);
	
    }    
}

/*
 * Computes the economy values for businesses addressed by a board number (quadro) and a slot
 * number (indice), and writes them into a side panel of Unity UI Text fields. AggionaPannelloDx is
 * the entry point: it records the slot, shows the lower panel, and fills each field from the
 * formula methods below, which read no state except the private intestmode flag. Most formulas use
 * hand-tuned constants for boards 0 and 1 and a generic geometric formula for higher boards.
 * intestmode, when true, lowers costs and times and raises earnings. forziereSvuotaDx hides the
 * lower panel again.
 */
using UnityEngine;
using UnityEngine.UI;
public class DaterDati : MonoBehaviour
{
	public Text Dx_txt_numquadro;
	public Text Dx_txt_Target1;
	public Text Dx_txt_Target2;
	public Text Dx_txt_titoloBusiness;
	public Text Dx_txt_stato;
	public Text Dx_txt_level;
	public Text Dx_txt_maxdep;
	public Text Dx_txt_earning;
	public Text Dx_txt_need_R1;
	public Text Dx_txt_need_R2;
	public Text Dx_txt_valUpgrade;
	public Text Dx_txt_UpDep;
	public Text Dx_txt_UpEarning;
	public Text Dx_txt_UpTime;
	public GameObject objDxsotto;
	/// <summary>
	/// Holds only the slot index of the last panel update, not the board; forziereSvuotaDx sets it
	/// to -1 to mean no slot is shown.
	/// </summary>
	public int lastIndDxupdater;
	bool intestmode;
	/// <summary>
	/// Earnings are computed per second and shown per minute (times 60), and the Up fields preview
	/// the same formulas at livello+1 so the player sees what the next level gives.
	/// </summary>
	public void AggionaPannelloDx(int quadro,int indice,int livello,int stato){
		lastIndDxupdater=indice;
		objDxsotto.SetActive(true);
		Dx_txt_titoloBusiness.text=NomeBusiness(quadro,indice);
		// A stato outside 0 to 4 matches no case, so the status text and color from the previous
		// call stay on screen.
		switch(stato){
		case 0:
			Dx_txt_stato.text=" ??";
			Dx_txt_stato.color=Color.red;
			break;
		case 1:
			Dx_txt_stato.text="To Start";
			Dx_txt_stato.color=Color.yellow;
			break;
		case 2:
			Dx_txt_stato.text="In Upgrade";
			Dx_txt_stato.color=Color.green;
			break;
		case 3:
			Dx_txt_stato.text="In Production";
			Dx_txt_stato.color=Color.green;
			break;
		case 4:
			Dx_txt_stato.text="Need Resources";
			Dx_txt_stato.color=Color.red;
			break;
		}
		Dx_txt_level.text=livello.ToString("n0");
		Dx_txt_maxdep.text=valoreMaxMagazzino(quadro,indice,livello).ToString("n0");
		Dx_txt_earning.text=(valoreEarningBusinessSec(quadro,indice,livello)*60f).ToString("n0")+"/min";
		Dx_txt_need_R1.text=needment(quadro,indice,livello,1);
		Dx_txt_need_R2.text=needment(quadro,indice,livello,2);
		// Level 0 or below means the business is not started yet, so the price shown is the start
		// cost rather than an upgrade cost.
		if(livello<=0){
			Dx_txt_valUpgrade.text="$ "+valorestartBusiness(quadro,indice).ToString("n0");
		}else{
			Dx_txt_valUpgrade.text="$ "+valoreUpgradeBusiness(quadro,indice,livello).ToString("n0");
		}
		Dx_txt_UpDep.text=valoreMaxMagazzino(quadro,indice,(livello+1)).ToString("n0");
		Dx_txt_UpEarning.text=(valoreEarningBusinessSec(quadro,indice,(livello+1))*60f).ToString("n0")+"/min";
		// The time is truncated to whole seconds before the mm:ss split, e.g. 75.9 becomes 75,
		// shown as 01:15; past 99 minutes the minute part simply grows wider.
		int tempoSI=(int)tempoUpgradeLevel(quadro,indice,livello);
		int minuti=tempoSI/60;
		int secondi=tempoSI%60;
		Dx_txt_UpTime.text=string.Format("{0:00}:{1:00}", minuti, secondi);
	}
	public void forziereSvuotaDx(){
		lastIndDxupdater=-1;
		objDxsotto.SetActive(false);
	}
	/// <summary>
	/// Returns the resource consumed on row 1 or row 2 of the panel; any riga other than 1 is
	/// treated as row 2, and an unknown board or slot returns " ?? " for both rows.
	/// </summary>
	string needment(int quadro,int indice,int livello,int riga){
		string ConsumoRis=" ?? ";
		switch(quadro){
		case 0:
			switch(indice){
			case 0:if(riga==1){ConsumoRis="nothing";}else{ConsumoRis=string.Empty;}break;
			case 1:if(riga==1){ConsumoRis="Lemons";}else{ConsumoRis=string.Empty;}break;
			}
			break;
		case 1:
			switch(indice){
			case 0:if(riga==1){ConsumoRis="nothing";}else{ConsumoRis=string.Empty;}break;
			case 1:if(riga==1){ConsumoRis="Flour";}else{ConsumoRis=string.Empty;}break;
			case 2:if(riga==1){ConsumoRis="Bread";}else{ConsumoRis=string.Empty;}break;
			}
			break;
		case 2:
			switch(indice){
			case 0:if(riga==1){ConsumoRis="nothing";}else{ConsumoRis=string.Empty;}break;
			case 1:if(riga==1){ConsumoRis="nothing";}else{ConsumoRis=string.Empty;}break;
			case 2:if(riga==1){ConsumoRis="Grapes";}else{ConsumoRis=string.Empty;}break;
			case 3:if(riga==1){ConsumoRis="Wine";}else{ConsumoRis="Bottles";}break;
			}
			break;
		case 3:
			switch(indice){
			case 0:if(riga==1){ConsumoRis="nothing";}else{ConsumoRis=string.Empty;}break;
			case 1:if(riga==1){ConsumoRis="Flour";}else{ConsumoRis=string.Empty;}break;
			case 2:if(riga==1){ConsumoRis="Bread";}else{ConsumoRis=string.Empty;}break;
			case 3:if(riga==1){ConsumoRis="Bread";}else{ConsumoRis=string.Empty;}break;
			case 4:if(riga==1){ConsumoRis="Sandwich";}else{ConsumoRis="Pizza";}break;
			}
			break;
		case 4:
			switch(indice){
			case 0:if(riga==1){ConsumoRis="nothing";}else{ConsumoRis=string.Empty;}break;
			case 1:if(riga==1){ConsumoRis="nothing";}else{ConsumoRis=string.Empty;}break;
			case 2:if(riga==1){ConsumoRis="Cloth";}else{ConsumoRis="Buttons";}break;
			case 3:if(riga==1){ConsumoRis="Cloth";}else{ConsumoRis="Buttons";}break;
			case 4:if(riga==1){ConsumoRis="Shirt";}else{ConsumoRis=string.Empty;}break;
			case 5:if(riga==1){ConsumoRis="Shirt Jacket";}else{ConsumoRis="Trousers";}break;
			}
			break;
		case 5:
			switch(indice){
			case 0:if(riga==1){ConsumoRis="nothing";}else{ConsumoRis=string.Empty;}break;
			case 1:if(riga==1){ConsumoRis="nothing";}else{ConsumoRis=string.Empty;}break;
			case 2:if(riga==1){ConsumoRis="Pelt";}else{ConsumoRis=string.Empty;}break;
			case 3:if(riga==1){ConsumoRis="Buckle";}else{ConsumoRis="Pelt";}break;
			case 4:if(riga==1){ConsumoRis="Buckle";}else{ConsumoRis="Pelt";}break;
			case 5:if(riga==1){ConsumoRis="Shoes";}else{ConsumoRis="Bag";}break;
			}
			break;
		case 6:
			switch(indice){
			case 0:if(riga==1){ConsumoRis="nothing";}else{ConsumoRis=string.Empty;}break;
			case 1:if(riga==1){ConsumoRis="Wood";}else{ConsumoRis=string.Empty;}break;
			case 2:if(riga==1){ConsumoRis="Tools";}else{ConsumoRis=string.Empty;}break;
			case 3:if(riga==1){ConsumoRis="Boards";}else{ConsumoRis=string.Empty;}break;
			case 4:if(riga==1){ConsumoRis="Boards";}else{ConsumoRis=string.Empty;}break;
			case 5:if(riga==1){ConsumoRis="Boards";}else{ConsumoRis=string.Empty;}break;
			case 6:if(riga==1){ConsumoRis="Furnishings";}else{ConsumoRis="Chairs Table";}break;
			}
			break;
		case 7:
			switch(indice){
			case 0:if(riga==1){ConsumoRis="nothing";}else{ConsumoRis=string.Empty;}break;
			case 1:if(riga==1){ConsumoRis="nothing";}else{ConsumoRis=string.Empty;}break;
			case 2:if(riga==1){ConsumoRis="Briks";}else{ConsumoRis="Concrete";}break;
			case 3:if(riga==1){ConsumoRis="Tools";}else{ConsumoRis=string.Empty;}break;
			case 4:if(riga==1){ConsumoRis="nothing";}else{ConsumoRis=string.Empty;}break;
			case 5:if(riga==1){ConsumoRis="Electricity";}else{ConsumoRis="Water Wall";}break;
			case 6:if(riga==1){ConsumoRis="nothing";}else{ConsumoRis=string.Empty;}break;
			}
			break;
		}
		return ConsumoRis;
	}
	/// <summary>
	/// The board number is shown one-based, so board 0 appears as 1; boards above 7 fall to
	/// placeholder text.
	/// </summary>
	public void setTargetTxt(int quadro){
		Dx_txt_numquadro.text=(quadro+1).ToString("n0");
		switch(quadro){
		case 0:
			Dx_txt_Target1.text="Produce 100";
			Dx_txt_Target2.text="Bottles";
			break;
		case 1:
			Dx_txt_Target1.text="Produce 100";
			Dx_txt_Target2.text="Sandwiches";
			break;
		case 2:
			Dx_txt_Target1.text="Produce 100";
			Dx_txt_Target2.text="Wine's Bottles";
			break;
		case 3:
			Dx_txt_Target1.text="Produce 100";
			Dx_txt_Target2.text="Pizzaria";
			break;
		case 4:
			Dx_txt_Target1.text="Produce 100";
			Dx_txt_Target2.text="Shops";
			break;
		case 5:
			Dx_txt_Target1.text="Produce 100";
			Dx_txt_Target2.text="Shops";
			break;
		case 6:
			Dx_txt_Target1.text="Produce 100";
			Dx_txt_Target2.text="Shops";
			break;
		case 7:
			Dx_txt_Target1.text="Produce 100";
			Dx_txt_Target2.text="Houses";
			break;
			default:
			Dx_txt_Target1.text="Produce ??? ";
			Dx_txt_Target2.text="????";
			break;
		}
	}
	/// <summary>
	/// Returns an empty string when the board and slot pair has no entry.
	/// </summary>
	public string NomeBusiness(int quadro,int indice){
		string NBusiness=string.Empty;
		switch(quadro){
		case 0:
			switch(indice){
			case 0:NBusiness="Lemons";break;
			case 1:NBusiness="Lemonade";break;
			}
			break;
		case 1:
			switch(indice){
			case 0:NBusiness="Flour";break;
			case 1:NBusiness="Bread";break;
			case 2:NBusiness="Sandwich";break;
			}
			break;
		case 2:
			switch(indice){
			case 0:NBusiness="Grapes";break;
			case 1:NBusiness="Bottle";break;
			case 2:NBusiness="Wine";break;
			case 3:NBusiness="Wine's Bottles";break;
			}
			break;
		case 3:
			switch(indice){
			case 0:NBusiness="Flour";break;
			case 1:NBusiness="Bread";break;
			case 2:NBusiness="Sandwich";break;
			case 3:NBusiness="Pizza";break;
			}
			break;
		case 4:
			switch(indice){
			case 0:NBusiness="Cloth";break;
			case 1:NBusiness="Buttons";break;
			case 2:NBusiness="Shirt";break;
			case 3:NBusiness="Trousers";break;
			case 4:NBusiness="Jacket";break;
			case 5:NBusiness="Shop";break;
			}
			break;
		case 5:
			switch(indice){
			case 0:NBusiness="Pelt";break;
			case 1:NBusiness="Buckle";break;
			case 2:NBusiness="Leather";break;
			case 3:NBusiness="Bag";break;
			case 4:NBusiness="Shoes";break;
			case 5:NBusiness="Shop";break;
			}
			break;
		case 6:
			switch(indice){
			case 0:NBusiness="Wood";break;
			case 1:NBusiness="Tools";break;
			case 2:NBusiness="Boards";break;
			case 3:NBusiness="Table";break;
			case 4:NBusiness="Chairs";break;
			case 5:NBusiness="Furnishings";break;
			case 6:NBusiness="Shop";break;
			}
			break;
		case 7:
			switch(indice){
			case 0:NBusiness="Briks";break;
			case 1:NBusiness="Concrete";break;
			case 2:NBusiness="Tools";break;
			case 3:NBusiness="Wall";break;
			case 4:NBusiness="Electricity";break;
			case 5:NBusiness="Water";break;
			case 6:NBusiness="House";break;
			}
			break;
		}
		return NBusiness;
	}
	           
	/// <summary>
	/// Slot 0 always costs 120. For other slots the multiplier is 1, plus quadro-1 when
	/// quadro&gt;0, plus quadro for each slot beyond the first, applied to one minute of the
	/// previous slot's level-1 earnings. Example quadro 2, indice 2: ilmod = 1+1+2 = 4;
	/// earnings(2,1,1) = 6.7*1.3*1.3*1.4 = 15.85; 4*60*15.85 truncates to 3804.
	/// </summary>
	public int valorestartBusiness(int quadro, int indice)
	{
		int ilValoreUpgrade = 120;
		float ilmod=1;
		if(indice>0){
			if(quadro>0){ilmod = ilmod + (quadro-1);}
			for(int i=1; i<indice; i++)
			{ilmod = ilmod + quadro;}// 0 -> 7
			ilValoreUpgrade =(int) ((ilmod*60f)*valoreEarningBusinessSec(quadro,(indice-1),1));
		}
		// This override replaces the formula result for board 0 slot 1 and runs before the
		// test-mode division, so test mode gives 2.
		if(quadro==0&&indice==1){ilValoreUpgrade =240;}
		if(intestmode==true){ilValoreUpgrade=ilValoreUpgrade/100;}
		return ilValoreUpgrade;
	}
	/// <summary>
	/// Boards 0 and 1 use base*rate^livello; later boards use
	/// 120*1.4^quadro*(1+0.3*indice)^livello. Example quadro 2, indice 1, livello 2: 120*1.96 =
	/// 235.2, times 1.3^2 = 1.69 gives 397.5, truncated to 397. An unlisted slot on board 0 or 1
	/// returns 0.
	/// </summary>
	public int valoreUpgradeBusiness(int quadro, int indice,int livello)
	{
		float z=0;
		float x=1;
		float y=1;
		float m=1;
		switch(quadro){
		case 0:
			switch(indice){
			case 0:
				z=100;
				for(int i=0; i<livello; i++)
				{z=z*1.2f;}
				break;
			case 1:
				z=140;
				for(int i=0; i<livello; i++)
				{z=z*1.4f;}
				break;
			}
			break;
		case 1:
			switch(indice){
			case 0:
				z=100;
				for(int i=0; i<livello; i++)
				{z=z*1.4f;}
				break;
			case 1:
				z=140;
				for(int i=0; i<livello; i++)
				{z=z*1.6f;}
				break;
			case 2:
				z=340;
				for(int i=0; i<livello; i++)
				{z=z*1.8f;}
				break;
			}
			break;
		default:
			z=120;
			for(int i=0; i<quadro; i++)
			{y=y*1.4f;}
			z=z*y;// 0-> 7
			for(int i=0; i<indice; i++)
			{x=x+0.3f;}// 0 -> 7
			for(int i=0; i<livello; i++)
			{m=m*x;}//upgrade
			z=z*m;
			break;
		}
		if(intestmode==true){z=z/100;}
		return (int)z;
	}
	/// <summary>
	/// Returns seconds. On boards 0 and 1 each of the livello iterations adds livello*k, so time
	/// grows with the square of the level: board 0 slot 0 at level 3 is 3.5+9*1.1 = 13.4. Later
	/// boards use 6.7*1.3^quadro*(1+0.1*indice)^livello; an unlisted slot on board 0 or 1 keeps the
	/// initial 3.
	/// </summary>
	public float tempoUpgradeLevel(int quadro, int indice,int livello)
	{
		float z=3;
		float x=1;
		float y=1;
		float m=1;
		switch(quadro){
		case 0:
			switch(indice){
			case 0:
				z=3.5f;
				for(int i=0; i<livello; i++)
				{z=z+livello*1.1f;}
				break;
			case 1:
				z=4.5f;
				for(int i=0; i<livello; i++)
				{z=z+livello*1.2f;}
				break;
			}
			break;
		case 1:
			switch(indice){
			case 0:
				z=5.5f;
				for(int i=0; i<livello; i++)
				{z=z+livello*1.2f;}
				break;
			case 1:
				z=7.5f;
				for(int i=0; i<livello; i++)
				{z=z+livello*1.3f;}
				break;
			case 2:
				z=12.5f;
				for(int i=0; i<livello; i++)
				{z=z+livello*1.4f;}
				break;
			}
			break;
		default:
			z=6.7f;
			for(int i=0; i<quadro; i++)
			{y=y*1.3f;}
			z=z*y;// 0-> 7
			for(int i=0; i<indice; i++)
			{x=x+0.1f;}// 0 -> 7
			for(int i=0; i<livello; i++)
			{m=m*x;}//funzione per upgrade
			z=z*m;
			break;
		}
		if(intestmode==true){z=z/100;}
		return z;
	}
	/// <summary>
	/// Returns earnings per second and 0 for level 0 or below, since z starts at 0 and only the
	/// livello&gt;0 branch raises it. Later boards use 6.7*1.3^quadro*(1.2+0.2*indice)^livello;
	/// e.g. board 0 slot 0 at level 1 gives 8.8*1.2 = 10.56.
	/// </summary>
	public float valoreEarningBusinessSec(int quadro, int indice,int livello)
	{
		float z=0;
		float x=1.2f;//moltiplicatore incrementale
		float y=1;
		float m=1;
		if(livello>0){
			switch(quadro){
			case 0:
				switch(indice){
				case 0:
					z=8.8f;
					for(int i=0; i<livello; i++)
					{z=z*1.2f;}
					break;
				case 1:
					z=12.2f;
					for(int i=0; i<livello; i++)
					{z=z*1.3f;}
					break;
				}
				break;
			case 1:
				switch(indice){
				case 0:
					z=8.8f;
					for(int i=0; i<livello; i++)
					{z=z*1.2f;}
					break;
				case 1:
					z=12.2f;
					for(int i=0; i<livello; i++)
					{z=z*1.3f;}
					break;
				case 2:
					z=16.2f;
					for(int i=0; i<livello; i++)
					{z=z*1.4f;}
					break;
				}
				break;
			default:
				z=6.7f;
				for(int i=0; i<quadro; i++)
				{y=y*1.3f;}
				z=z*y;// 0-> 7
				for(int i=0; i<indice; i++)
				{x=x+0.2f;}// 0 -> 7
				for(int i=0; i<livello; i++)
				{m=m*x;}
				z=z*m;
				break;
			}
		}
		if(intestmode==true){z=z*10;}
		// Applied after the test-mode multiplier so level 0 stays 0 in either mode.
		if(livello==0){z=0;}
		return z;
	}
	/// <summary>
	/// Storage cap is one minute of earnings times the level, quartered on board 0: board 0 slot 0
	/// at level 1 gives 10.56*60/4 = 158.4, truncated to 158. It follows every change to the
	/// earnings formula.
	/// </summary>
	public int valoreMaxMagazzino(int quadro, int indice,int livello)
	{
		float Max=valoreEarningBusinessSec(quadro,indice,livello);
		Max=Max*60f*livello;
		if(quadro==0){Max=Max/4f;}
		return (int)Max;
	}
	/// <summary>
	/// Resource storage holds three times the per-level consumption, which itself is just
	/// paramConsumo times livello.
	/// </summary>
	public int valMaxRisorse(int paramConsumo,int livello)
	{
		return 3*valConsRisorse(paramConsumo,livello);
	}
	public int valConsRisorse(int paramConsumo,int livello)
	{
		return paramConsumo*livello;
	}
	/// <summary>
	/// Level 0 returns 0 at once, which also keeps the divisions below from dividing by zero.
	/// Boards 0 and 1 divide a base by the level; later boards use
	/// (10+1.4*quadro)*(1.3^quadro)^indiceBusiness/(0.8*livello). Example quadro 2, slot 1, level
	/// 1: 12.8*1.69/0.8 = 27.04. Test mode divides by 1000.
	/// </summary>
	public float TempoMaxdiProduzione(int quadro,int indiceBusiness,int livello){
		if(livello==0){return 0;}
		float z=3;
		float x=1;
		float y=1;
		switch(quadro){
		case 0:
			switch(indiceBusiness){
			case 0:	z=12;break;
			case 1:	z=15;break;
			}
			z=z/livello;
			break;
		case 1:
			switch(indiceBusiness){
			case 0:	z=12;break;
			case 1:	z=15;break;
			case 2:	z=18;break;
			}
			z=z/livello;
			break;
		default:
			z=10;
			z=z+(quadro*1.4f);
			for(int i=0; i<quadro; i++)
			{y=y*1.3f;}
			for(int i=0; i<indiceBusiness; i++)
			{x=x*y;}
			z=z*x;
			z=z/(livello*0.8f);
			break;
		}
		if(intestmode==true){z=z/1000;}
		return z;
	}
	/// <summary>
	/// Every board, listed or not, gets the same target of 100.
	/// </summary>
	public int TargetForziere(int quadro){
		int z=0;
		switch(quadro){
		case 0:z=100;break;
		case 1:z=100;break;
		case 2:z=100;break;
		default:z=100;break;
		}
		return z;
	}
}

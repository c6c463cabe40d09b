using System;

namespace game
{
	public partial class Human
	{
		public int GetHeight()
		{
			throw new NotImplementedException();
		}

		public data.Character GetCharacter()
		{
			throw new NotImplementedException();
		}

		public bool Visible()
		{
			throw new NotImplementedException();
		}

		public bool Check(int flag)
		{
			throw new NotImplementedException();
		}

		public void UpdatePaintInfo(int offsetX, int offsetY)
		{
			throw new NotImplementedException();
		}

		public int[] GetFirstScript()
		{
			throw new NotImplementedException();
		}

		public int[] GetBoundingRect()
		{
			throw new NotImplementedException();
		}

		public float GetMoveSpeed()
		{
			throw new NotImplementedException();
		}

		public int GetVisitCharge(data.ChipModel model, int quality, int affinity)
		{
			throw new NotImplementedException();
		}

		public bool Script()
		{
			throw new NotImplementedException();
		}

		public bool Action()
		{
			throw new NotImplementedException();
		}

		public void ReturnHome()
		{
			throw new NotImplementedException();
		}

		public void ReturnExit()
		{
			throw new NotImplementedException();
		}

		public void RecordTrace()
		{
			throw new NotImplementedException();
		}

		public void ClearQueue()
		{
			throw new NotImplementedException();
		}

		public void ClearTarget()
		{
			throw new NotImplementedException();
		}

		public void ClearScript()
		{
			throw new NotImplementedException();
		}

		public void ChangeState(int state)
		{
			throw new NotImplementedException();
		}

		public game.Human VisitTalk()
		{
			throw new NotImplementedException();
		}

		public void PayVisitCharge(game.Building building)
		{
			throw new NotImplementedException();
		}

		public void PayVisitSatisfaction(game.Building building)
		{
			throw new NotImplementedException();
		}

		public void AddExchangePoint(int point)
		{
			throw new NotImplementedException();
		}

		public void AddCommandWait(int frames)
		{
			throw new NotImplementedException();
		}

		public void AddCommandMove(int x, int y, int arg)
		{
			throw new NotImplementedException();
		}

		public void AddCommandRotate(int dir)
		{
			throw new NotImplementedException();
		}

		public void AddCommandState(int state, bool flag)
		{
			throw new NotImplementedException();
		}

		public void AddCommandFlagOn(int flag)
		{
			throw new NotImplementedException();
		}

		public void AddCommandFlagOff(int flag)
		{
			throw new NotImplementedException();
		}

		public void AddCommandClearQueue()
		{
			throw new NotImplementedException();
		}

		public void AddCommandStartNodeQueue(int node)
		{
			throw new NotImplementedException();
		}

		public void AddCommandSetVisitNodeArg(int node, int index, int value)
		{
			throw new NotImplementedException();
		}

		public void AddCommandVisit(int chargeStep, int satisfactionStep)
		{
			throw new NotImplementedException();
		}

		public void AddCommandVisit(int chargeStep, int satisfactionStep, int endStep)
		{
			throw new NotImplementedException();
		}

		public void AddCommandOrder(int item)
		{
			throw new NotImplementedException();
		}

		public void AddCommandGetCommodity(int arg)
		{
			throw new NotImplementedException();
		}

		public void AddCommandRegi(int arg)
		{
			throw new NotImplementedException();
		}

		public void AddCommandPayVisitCharge()
		{
			throw new NotImplementedException();
		}

		public void AddCommandPayVisitSatisfaction()
		{
			throw new NotImplementedException();
		}

		public void AddCommandEat(int item, bool charge)
		{
			throw new NotImplementedException();
		}

		public void AddCommandDrink(int item, bool charge)
		{
			throw new NotImplementedException();
		}

		public void AddCommandSmoke(int item)
		{
			throw new NotImplementedException();
		}

		public void AddCommandVendor(int item)
		{
			throw new NotImplementedException();
		}

		public void AddCommandRead(int item, bool flag)
		{
			throw new NotImplementedException();
		}

		public void AddCommandSlot()
		{
			throw new NotImplementedException();
		}

		public void AddCommandGolf(bool flag)
		{
			throw new NotImplementedException();
		}

		public void AddCommandPoker(int arg, bool charge)
		{
			throw new NotImplementedException();
		}

		public void AddCommandRoulette()
		{
			throw new NotImplementedException();
		}

		public void AddCommandDanceSingle()
		{
			throw new NotImplementedException();
		}

		public void AddCommandDancePair()
		{
			throw new NotImplementedException();
		}

		public void AddCommandTennisSingle()
		{
			throw new NotImplementedException();
		}

		public void AddCommandTennisPair()
		{
			throw new NotImplementedException();
		}

		public void AddCommandSunbathDrink(int item)
		{
			throw new NotImplementedException();
		}

		public void AddCommandChimpanGolf()
		{
			throw new NotImplementedException();
		}

		public void AddCommandChimpanSitBanana()
		{
			throw new NotImplementedException();
		}

		public void AddCommandChimpanStandBanana()
		{
			throw new NotImplementedException();
		}

		public void AddCommandKairoStandSleep()
		{
			throw new NotImplementedException();
		}

		public void AddCommandKairoSitSleep()
		{
			throw new NotImplementedException();
		}
	}
}

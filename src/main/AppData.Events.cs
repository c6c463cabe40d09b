using System;

using data;
using game;

using java.lang;
using java.util;

namespace main
{
	public partial class AppData
	{
		// A popup stays this many frames of the ship screen.
		private const int POPUP_FRAMES = 90;
		// An invested plan finishes after these days and tells its result after as many again;
		// it succeeds at this percent.
		private const int INVEST_DAYS = 3;
		private const int INVEST_SUCCESS = 70;

		// The texts of the talks (script command 2) and of the news (command 3).
		public string[] talks_;
		public string[] news_;
		// This game's money report: report_[0 income, 1 expense][kind] (AddReport).
		public long[][] report_;
		// The lines held behind the popups: {line, popup type, message}.
		private Vector popupScriptBuffer_;
		private int popupFrame_;
		// The day the delays last counted down.
		private int eventDay_;

		/// <summary>
		/// One frame of the ship screen's events: the delays count the days, the first popup its
		/// frames, and with no popup left the held lines run one a frame. Then a delayed script
		/// whose day and hour have come runs, or else the first event not yet run whose terms hold.
		/// </summary>
		public void UpdateEvent()
		{
			bool newDay = (eventDay_ != save_.ints[2]);
			eventDay_ = save_.ints[2];
			if(newDay) {
				for(int i = 0; i < delayEvents_.Size(); ++i) {
					DelayEvent delay = (DelayEvent)delayEvents_.ElementAt(i);
					if(delay.wait_ > 0) { delay.wait_--; }
				}
				UpdateInvest();
			}
			if(popupMessages_.Size() > 0) {
				if(++popupFrame_ >= POPUP_FRAMES) {
					popupMessages_.RemoveElementAt(0);
					popupFrame_ = 0;
				}
			}else if(popupScriptBuffer_.Size() > 0) {
				object[] held = (object[])popupScriptBuffer_.ElementAt(0);
				popupScriptBuffer_.RemoveElementAt(0);
				string message = (string)held[2];
				if(message != null) { AddPopupMessage((int)held[1], message); }
				ExecuteScript((int[])held[0], message == null, null, null);
				return;
			}
			for(int i = 0; i < delayEvents_.Size(); ++i) {
				DelayEvent delay = (DelayEvent)delayEvents_.ElementAt(i);
				if(delay.wait_ <= 0 && (delay.hour_ == -1 || delay.hour_ == GetTime() / 3600)) {
					delayEvents_.RemoveElementAt(i);
					save_.ints[8] = delay.rideChara_;
					ExecuteScript(GetDelayScript(delay.delayId_), true, delay.args_, delay.argi_, delay.line_);
					return;
				}
			}
			for(int i = 0; i < eventData_.Length; ++i) {
				int[][] term = eventData_[i].termScript_;
				if(term.Length > 0 && !CheckAlreadyEvent(i) && CheckTermScript(term)) {
					ExecEvent(i);
					return;
				}
			}
		}

		/// <summary>
		/// A day of the plans invested in: a plan finishes, and later succeeds or fails, running
		/// the script of each step.
		/// </summary>
		private void UpdateInvest()
		{
			for(int i = 0; i < investData_.Length; ++i) {
				InvestData invest = investData_[i];
				if(invest.state_ != InvestData.STATE_INVEST && invest.state_ != InvestData.STATE_FINISH) {
					continue;
				}
				if(++invest.days_ < INVEST_DAYS) {
					continue;
				}
				invest.days_ = 0;
				if(invest.state_ == InvestData.STATE_INVEST) {
					invest.state_ = InvestData.STATE_FINISH;
					ExecuteScript(invest.finishScript_);
				}else {
					invest.state_ = InvestData.STATE_DONE;
					bool success = Random(100) < INVEST_SUCCESS;
					if(invest.inviteChara_ != -1) {
						Invite(invest, success);
					}
					ExecuteScript(success ? invest.successScript_ : invest.failureScript_);
				}
			}
		}

		/// <summary>
		/// The room kept for the plan's guest is let go; on success the guest comes with it
		/// booked and boards at the next port call.
		/// </summary>
		private void Invite(InvestData invest, bool success)
		{
			Vector rooms = maps_[0].modelTypeTable_[ChipModel.TYPE_ROOM];
			for(int i = 0; i < rooms.Size(); ++i) {
				Building room = (Building)rooms.ElementAt(i);
				if(room.inviteInvestId_ == invest.id_) {
					room.inviteInvestId_ = -1;
					if(success) {
						Board(room, characters_[invest.inviteChara_]).inviteInvest_ = invest.id_;
					}
				}
			}
		}

		/// <summary>
		/// The first popup, in a band below the top bar.
		/// </summary>
		public void DrawPopup(kairo.unity.ui.Graphics g)
		{
			if(popupMessages_.Size() == 0) {
				return;
			}
			object[] popup = (object[])popupMessages_.ElementAt(0);
			g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(250, 245, 230));
			g.FillRect(10f, 30f, 220f, 20f);
			g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
			g.DrawRect(10f, 30f, 219f, 19f);
			kairo.unity.ui.TextLayout.Draw(g, (string)popup[1], 18f, 34f, 204f, 12f, 0, 0, 0);
		}
	}
}

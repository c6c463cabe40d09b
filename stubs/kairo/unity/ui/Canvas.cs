// Stand-in for the engine's input state: keys, soft labels and touch, fed by the host once a frame.
using System;

namespace kairo.unity.ui
{
	public class Canvas
	{
		private const int REPEAT_DELAY = 12;
		private const int REPEAT_INTERVAL = 4;

		private static Canvas instance_;

		private int held_;
		private int prevHeld_;
		private int decided_;
		private readonly int[] holdFrames_ = new int[32];

		private int nextSoftLabel_ = -1;
		private int softLabel_ = -1;

		private bool touch_;
		private bool prevTouch_;
		private int touchX_;
		private int touchY_;

		public static Canvas GetInstance()
		{
			if(instance_ == null) { instance_ = new Canvas(); }
			return instance_;
		}

		/// <summary>
		/// Host: the keys held in the coming frame; call once before each frame's update. Also makes
		/// the soft label pushed since the last call the one of this frame.
		/// </summary>
		public void SetKeyState(int heldBits)
		{
			prevHeld_ = held_;
			held_ = heldBits;
			// A released key may pulse again when pressed anew.
			decided_ &= heldBits;
			for(int i = 0; i < holdFrames_.Length; i++) {
				holdFrames_[i] = ((heldBits >> i) & 1) != 0 ? holdFrames_[i] + 1 : 0;
			}
			softLabel_ = nextSoftLabel_;
			nextSoftLabel_ = -1;
		}

		/// <summary>
		/// The keys held now count as already seen: no pulse or repeat until released and pressed again.
		/// </summary>
		public void DecideKeyState()
		{
			decided_ |= held_;
		}

		public bool CheckKeyState(int key)
		{
			return (held_ & key) != 0;
		}

		/// <summary>
		/// Held now and not in the previous frame.
		/// </summary>
		public bool CheckKeyPulse(int key)
		{
			return (held_ & ~prevHeld_ & ~decided_ & key) != 0;
		}

		/// <summary>
		/// The pulse, then after REPEAT_DELAY frames held every REPEAT_INTERVAL-th frame.
		/// </summary>
		public bool CheckKeyRepeat(int key)
		{
			int live = held_ & ~decided_ & key;
			for(int i = 0; i < holdFrames_.Length; i++) {
				if(((live >> i) & 1) == 0) { continue; }
				int n = holdFrames_[i];
				if(n == 1 || (n >= REPEAT_DELAY && (n - REPEAT_DELAY) % REPEAT_INTERVAL == 0)) { return true; }
			}
			return false;
		}

		/// <summary>
		/// Host: pushes soft label `label` for the frame that the next SetKeyState starts.
		/// </summary>
		public void PushSoftLabel(int label)
		{
			nextSoftLabel_ = label;
		}

		/// <summary>
		/// The soft label pushed for this frame, -1 when none.
		/// </summary>
		public int GetPushedSoftLabel()
		{
			return softLabel_;
		}

		/// <summary>
		/// Host: the touch state of the coming frame; call once a frame.
		/// </summary>
		public void SetTouch(bool down, int x, int y)
		{
			prevTouch_ = touch_;
			touch_ = down;
			if(down) {
				touchX_ = x;
				touchY_ = y;
			}
		}

		public bool IsTouching()
		{
			return touch_;
		}

		/// <summary>
		/// Touch position; after a release, the last position touched.
		/// </summary>
		public int GetTouchX()
		{
			return touchX_;
		}

		public int GetTouchY()
		{
			return touchY_;
		}

		public bool IsTouchPulse()
		{
			return touch_ && !prevTouch_;
		}

		public bool IsTouchReleased()
		{
			return !touch_ && prevTouch_;
		}
	}
}

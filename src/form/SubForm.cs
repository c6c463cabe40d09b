using kairo.unity.form;
using kairo.unity.surface;
using kairo.unity.ui;
using main;
using surface;

namespace form
{
    public partial class SubForm : MyFormBase
    {
        public override void Draw(Graphics g)
        {
            base.Draw(g);

            int baseX = x_ + view_.GetBezellessSafeArea().Left;
            int baseY = y_;

            // Vertical offset when the game screen is the bottom form.
            if (formMan_.GetForm(0) == apdat_.frmGame_)
            {
                baseY += configData_[type_][2];
            }

            // Extra centering for wider/taller screens.
            if (view_.GetGameWidth() > 240 || view_.GetGameHeight() > 240)
            {
                kairo.unity.form.FormBase parent = formMan_.GetForm(0);
                int parentId = parent.GetId();

                if (parentId == 2 && IsMenu() && type_ != TYPE_SORT_MENU)
                {
                    // Skip extra offset for menu of form 2 (except sort menu).
                }
                else if (parentId == 1 && type_ == 14)
                {
                    // Form 1 + game menu: also center horizontally.
                    baseX += (view_.GetGameWidth() - 240) / 2;
                    if (view_.GetGameHeight() > 240)
                    {
                        // The offset grows with the height: 0 up to height 270, then a pixel
                        // per pixel, the full 40 from 310 upward.
                        baseY += 40 - AppData.Clamp(310 - view_.GetGameHeight(), 0, 40);
                    }
                }
                else if (parentId == 1 && view_.GetGameHeight() > 240)
                {
                    baseY += 40;
                }
                else if (type_ == 6)
                {
                    // Sell confirm: full centering both axes.
                    baseX += (view_.GetGameWidth() - 240) / 2;
                    baseY += (view_.GetGameHeight() - 240) / 2;
                    // If the centred window's bottom (baseY + 235) would reach the screen edge,
                    // baseY is replaced, which drops the earlier offsets.
                    if (baseY + 235 >= view_.GetGameHeight())
                    {
                        baseY = (view_.GetGameHeight() - 238) / 2;
                    }
                }
                else
                {
                    // This centres a 240-wide area, e.g. width 480 gives +120.
                    baseX += (view_.GetGameWidth() - 240) / 2;
                    baseY += (view_.GetGameHeight() - 240) / 2;
                }
            }

            // Additional offset when a sort menu is the top form.
            kairo.unity.form.FormBase topForm = formMan_.GetTopForm();
            // The cast is reached only after the id check passes, so it relies on a form with id 4
            // being a SubForm.
            if (type_ == 31
                && topForm.GetId() == 4
                && ((SubForm)topForm).type_ == TYPE_SORT_MENU)
            {
                baseX += 25;
            }

            g.SetSharpnessEnable(true, 1, 50, 50);
            g.SetOrigin(baseX, baseY);

            // The finally block resets the origin and sharpness even when _draw throws, so later
            // forms are not drawn shifted.
            try
            {
                _draw(g);
            }
            finally
            {
                g.SetOrigin(0f, 0f);
                g.SetSharpnessEnable(false);

                // Touch input is cleared on every frame drawn within 500 ms of touchInvalidTime_;
                // a value of zero turns this off.
                if (touchInvalidTime_ != 0L
                    && java.lang.JSystem.CurrentTimeMillis() - touchInvalidTime_ < 500L)
                {
                    surface.GameView.GetInstance().ClearTouchComponent();
                }
            }
        }
    }
}

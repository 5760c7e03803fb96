/*
 * Adds a "Remove Page" verb to a wizard page at design time. The Verbs getter builds a new
 * collection on each call. Invoking the verb runs handleRemovePage, which wraps the removal in one
 * designer transaction and raises changing/changed notifications so the host records the edit.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using System.Windows.Forms.Design.Behavior;

namespace Gui.Wizard
{
    public class WizardPageDesigner : ParentControlDesigner
    {

        public override System.ComponentModel.Design.DesignerVerbCollection Verbs { 
            get 
            {
                DesignerVerbCollection v = new DesignerVerbCollection();
                v.Add(new DesignerVerb("Remove Page", new EventHandler(this.handleRemovePage)));
                return v; 
            } 
        }

        /// <summary>
        /// When the page sits inside a Wizard, the wizard is reported as changed, and the page
        /// leaves both its Pages list and its Controls before the host destroys it; otherwise only
        /// the page is reported and disposed.
        /// </summary>
        private void handleRemovePage(object sender, EventArgs e)
        {
            WizardPage page = this.Control as WizardPage;
            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
            IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));

            DesignerTransaction t = host.CreateTransaction("Remove Page");
            if (page.Parent is Wizard)
            {
                Wizard w = page.Parent as Wizard;
                changeService.OnComponentChanging(w, null);
                w.Pages.Remove(page);
                w.Controls.Remove(page);
                changeService.OnComponentChanged(w, null, null, null);		// ora il padre è correttamente  notificato
                host.DestroyComponent(page);
            }
            else
            {
                changeService.OnComponentChanging(page, null);
                page.Dispose();
                changeService.OnComponentChanged(page, null, null, null);
            }
            
            t.Commit();
        }
    }
}

/*
 * Hosts a designer surface whose root is a Form and drives the custom menu and toolbar designers
 * through their verbs and CodeDom serializers. xUnit creates a new instance for each fact, so
 * every fact gets its own surface and host, and Dispose tears them down. Verb 0 adds a child entry
 * and verb 1 removes the component it belongs to, as the facts rely on. Serialize renders the
 * statements a serializer produces as C# text, and the facts search that text for the expected Add
 * and property lines.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Cydarel.Windows.Forms.Menu;
using Cydarel.Windows.Forms.Toolbar;
using Microsoft.CSharp;
using Xunit;

namespace Cydarel.Tests
{
    public class DesignerTests : IDisposable
    {
        private DesignSurface _surface = new DesignSurface(typeof(Form));
        private IDesignerHost _host;

        public DesignerTests()
        {
            // Components made through this host are sited with names, and those site names show up
            // in the generated code.
            _host = (IDesignerHost)_surface.GetService(typeof(IDesignerHost));
        }

        public void Dispose()
        {
            _surface.Dispose();
        }

        private DesignerVerbCollection Verbs(IComponent component)
        {
            // Throws InvalidCastException if the component's designer is not a ComponentDesigner.
            return ((ComponentDesigner)_host.GetDesigner(component)).Verbs;
        }

        private string Serialize(object component)
        {
            DesignerSerializationManager manager = new DesignerSerializationManager(_surface);
            // Serializers can only be fetched and run inside an open session. The using block
            // closes the session again.
            using (manager.CreateSession())
            {
                // The serializer is looked up for the runtime type, so the custom serializers of
                // the menu and toolbar types are used.
                CodeDomSerializer serializer = (CodeDomSerializer)manager.GetSerializer(component.GetType(), typeof(CodeDomSerializer));
                CodeStatementCollection statements = (CodeStatementCollection)serializer.Serialize(manager, component);
                StringWriter writer = new StringWriter();
                CSharpCodeProvider provider = new CSharpCodeProvider();
                foreach (CodeStatement statement in statements)
                {
                    // Each statement is rendered on its own and appended to one text, so the
                    // assertions match substrings and ignore statement order.
                    provider.GenerateCodeFromStatement(statement, writer, new CodeGeneratorOptions());
                }
                return writer.ToString();
            }
        }

        /// <summary>
        /// Adds two entries through the add verb, removes the first and adds once more.
        /// </summary>
        private void AddAgainAfterRemoval(IComponent parent, XMenu.XMenuBaseItemCollection items)
        {
            Verbs(parent)[0].Invoke();
            Verbs(parent)[0].Invoke();
            // Verb 1 on the first child removes it. The add that follows must pick a name that is
            // not held by the child that remains.
            Verbs(items[0])[1].Invoke();
            Verbs(parent)[0].Invoke();

            Assert.Equal(2, items.Count);
            Assert.NotEqual(items[0].Site.Name, items[1].Site.Name);
        }

        [Fact]
        public void MenuDesignersAddAndRemoveEntries()
        {
            Form root = (Form)_host.RootComponent;
            XMenu menu = (XMenu)_host.CreateComponent(typeof(XMenu), "xMenu1");
            root.Controls.Add(menu);

            // The first top item added by the menu's verb is named xMenuTopItem0, so the counting
            // starts at 0.
            Verbs(menu)[0].Invoke();
            XMenuTopItem top = (XMenuTopItem)menu.MenuItems[0];
            Assert.Equal("xMenuTopItem0", top.Site.Name);
            // The new item must appear in the menu designer's AssociatedComponents, and the same
            // holds for sub-entries at each level below.
            Assert.Contains(top, ((ComponentDesigner)_host.GetDesigner(menu)).AssociatedComponents.Cast<object>());

            Verbs(top)[0].Invoke();
            XMenuItem entry = (XMenuItem)top.MenuItems[0];
            Verbs(entry)[0].Invoke();
            XMenuItem sub = (XMenuItem)entry.MenuItems[0];
            Assert.Contains(sub, ((ComponentDesigner)_host.GetDesigner(entry)).AssociatedComponents.Cast<object>());

            // Each serializer emits one Add call for each child, so the generated code can rebuild
            // the tree level by level.
            Assert.Contains("this.xMenu1.MenuItems.Add(this.xMenuTopItem0)", Serialize(menu));
            Assert.Contains("this.xMenuTopItem0.MenuItems.Add(this." + entry.Site.Name + ")", Serialize(top));
            Assert.Contains("this." + entry.Site.Name + ".MenuItems.Add(this." + sub.Site.Name + ")", Serialize(entry));

            // Removing through the verb takes the entry out of its parent's list and unsites it. A
            // null Site shows it has left the container.
            Verbs(sub)[1].Invoke();
            Assert.Empty(entry.MenuItems);
            Assert.Null(sub.Site);

            // Generated names stay free of those in use, after a removal and on a second menu.
            XMenu second = (XMenu)_host.CreateComponent(typeof(XMenu), "xMenu2");
            root.Controls.Add(second);
            // The same add, remove and add check is run at three levels: the menu, a top item and
            // an entry below that top item.
            AddAgainAfterRemoval(second, second.MenuItems);
            AddAgainAfterRemoval(second.MenuItems[0], second.MenuItems[0].MenuItems);
            AddAgainAfterRemoval(second.MenuItems[0].MenuItems[0], second.MenuItems[0].MenuItems[0].MenuItems);

            // Removing a parent entry leaves its own parent and the menu's other top items alone,
            // so the menu still holds one top item.
            Verbs(entry)[1].Invoke();
            Assert.Empty(top.MenuItems);
            Assert.Single(menu.MenuItems);

            Verbs(top)[1].Invoke();
            Assert.Empty(menu.MenuItems);
        }

        [Fact]
        public void ToolbarSerializersEmitBarsAndBackColor()
        {
            Form root = (Form)_host.RootComponent;
            XToolbar toolbar = (XToolbar)_host.CreateComponent(typeof(XToolbar), "xToolbar1");
            XCommandBar bar = (XCommandBar)_host.CreateComponent(typeof(XCommandBar), "xCommandBar1");
            root.Controls.Add(toolbar);
            toolbar.CommandBars.Add(bar);

            Assert.Contains("this.xToolbar1.CommandBars.Add(this.xCommandBar1)", Serialize(toolbar));
            // The bar's serializer writes BackColor = Transparent even though this fact never sets
            // a back colour.
            Assert.Contains("this.xCommandBar1.BackColor = System.Drawing.Color.Transparent", Serialize(bar));
        }
    }
}

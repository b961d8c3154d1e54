/*
 * Builds and refreshes tool buttons from item stacks. The count defaults to zero, alpha defaults
 * to one, and the scroll view is optional.
 */
using Planet.Model.Map.Item;
using Planet.View.Shared.ToolButton;
using Uniject;

namespace Planet.View.Factory
{
    public interface IToolButtonFactory
    {
        IToolButton CreateToolButton(ITransform parent, string name, ItemStack itemStack, UIScrollView uiScrollView = null, byte count = 0, float alpha = 1);

        void UpdateToolButton(IToolButton toolButton, string name, ItemStack itemStack, byte count = 0, float alpha = 1);
    }
}

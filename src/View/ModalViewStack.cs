/*
 * Pushes a controller onto the modal stack. If the controller is already there, it is taken out
 * and the remaining items are rebuilt before pushing, so it ends up on top instead of being added
 * twice.
 */
using System.Collections.Generic;
using System.Linq;
using Planet.Controller;

namespace Planet.View {
    internal class ModalViewStack : ViewStack, IModalViewStack {
        public override void Push(IInteractableBaseViewController viewController) {
            if (Stack.Contains(viewController)) {
                List<IInteractableBaseViewController> items = Stack.Reverse().ToList();
                items.Remove(viewController);
                Stack.Clear();
                foreach (IInteractableBaseViewController item in items) {
                    Stack.Push(item);
                }
            }

            base.Push(viewController);
        }
    }
}

/*
 * Keeps every live Object2D, runs their logic and draws them in list order.
 */
using System.Collections.Generic;

namespace Bias
{
    public class ObjectManager
    {
        public List<Object2D> objects;
        public List<Object2D> objectsToDelete;
        public ObjectManager()
        {
            objects = new List<Object2D>();
        }

        public void AddObject(Object2D objectToAdd)
        {
            objects.Add(objectToAdd);
        }

        public void DoLogic(float deltaTime)
        {
            // A fresh list each frame, filled by objects during their DoLogic, for example by
            // WarriorSoldier after a kill. It is null until DoLogic first runs.
            objectsToDelete = new List<Object2D>();

            foreach (Object2D o in objects)
            {
                o.DoLogic(deltaTime);
            }

            // Deletion waits until the loop ends, because removing from objects during the foreach
            // would throw InvalidOperationException. Remove drops only the first match.
            foreach (Object2D o in objectsToDelete)
            {
                objects.Remove(o);
            }
        }

        public void DrawObjects()
        {
            foreach (Object2D o in objects)
            {
                o.draw();
            }
        }
    }
}

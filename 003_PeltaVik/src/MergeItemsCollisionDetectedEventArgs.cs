using System;

namespace PeltaVik
{
    /// <summary>
    /// EventArgs class that contains the data for the MergeItemsCollisionDetected event.
    /// </summary>
    public class MergeItemsCollisionDetectedEventArgs : EventArgs
    {
        /// <summary>
        /// The object in the source database causing the collision.
        /// </summary>
        public ObjectBase SourceItem { get; private set; }
        
        /// <summary>
        /// The object in the target database causing the collision.
        /// </summary>
        public ObjectBase TargetItem { get; private set; }
        
        /// <summary>
        /// The solution for resolving the collision (must be set by the receiving party)
        /// </summary>
        public CollisionSolution CollisionSolution { get; set; }

        /// <summary>
        /// The type of collision (read-only property).
        /// </summary>
        public CollisionType CollisionType { get; private set; }

        /// <summary>
        /// Instantiates a new instance of MergeItemsCollisionDetectedEventArgs.
        /// </summary>
        /// <param name="sourceItem">The object in the source database that is being merged.</param>
        /// <param name="targetItem">The object in the target database that is being merged.</param>
        /// <param name="collisionType">The type of collision.</param>
        public MergeItemsCollisionDetectedEventArgs(ObjectBase sourceItem, ObjectBase targetItem, CollisionType collisionType)
        {
            // The source and target items are fixed at construction. CollisionSolution is left at
            // its default until a handler sets it.
            SourceItem = sourceItem;
            TargetItem = targetItem;
            // CollisionType has a private setter, so a handler can choose a solution but cannot
            // change the kind of collision it is answering.
            CollisionType = collisionType;
        }
    }
}

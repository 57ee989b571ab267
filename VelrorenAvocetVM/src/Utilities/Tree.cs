/*
 * Implements a general tree in which each node holds one item, a link to its parent and an ordered
 * list of child nodes. Adding children sets their parent link and clears IsLeaf, and the removal
 * paths reset it, so IsLeaf is stored and kept current rather than computed. Enumerating a node
 * yields only its direct children, while Count, GetDescendantsAndSelf and Find walk the whole
 * subtree, the last of them breadth first.
 */
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using Wintellect.PowerCollections;
namespace Velroren.AvocetVM.Utilities
{
    public class Tree<T> : IEnumerable<Tree<T>> 
    {
        private Tree()
        {
            IsLeaf = true;
        }

        public Tree(T item)
        {
            _item = item;
            IsLeaf = true;
        } 

        Tree<T> _parent;
        /// <summary>
        /// Updated by the add and remove methods; a newly created node starts as a leaf.
        /// </summary>
        public bool IsLeaf { get; private set; }
        
        T _item;
        public T Item 
        {
            get 
            {
                return _item;
            }
            set 
            {
                _item = value;
            }
        }
 
        public Tree<T> Parent 
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _parent;
            }
        }

        /// <summary>
        /// Children in insertion order; enumeration, search order and removal all follow this
        /// order.
        /// </summary>
        List<Tree<T>> _childTrees = new List<Tree<T>>();
        public Tree<T> AddChild(T child)
        {
            Tree<T>  childTree = new Tree<T>( child);
            _AddChild(childTree);
            return childTree;
        }

        public void AddChild(Tree<T> childTree)
        {
            _AddChild(childTree);
        }

        public void AddChildren(IEnumerable<T> items)
        {
            if (items != null)
            {
                // Wraps every item, null included, in a new node; the query runs only as
                // _AddChildren enumerates it.
                var trees = items.Select(item => new Tree<T>(item));
                _AddChildren(trees);
            }
        }

        public void AddChildren(IEnumerable<Tree<T>> childTrees)
        {
            if (childTrees != null)
            {
                _AddChildren( childTrees);
            }
        }

        private void _AddChildren(IEnumerable<Tree<T>> childTrees)
        {
            foreach (var childTree in childTrees)
            {
                if (childTree != null)
                {
                    _AddChild(childTree);
                }
            }
        }

        /// <summary>
        /// Overwrites the child's parent link but leaves the child in any list it already belonged
        /// to, so a node added under a second parent appears under both.
        /// </summary>
        private void _AddChild(Tree<T> childTree)
        {
            childTree._parent = this;
            _childTrees.Add(childTree);
            IsLeaf = false;
        }
  
        /// <summary>
        /// deletes the child tree from the parent.
        /// </summary>
        /// <param name="childTree"></param>
        public void RemoveChild(Tree<T> childTree)
        {
            // Throws ArgumentException if childTree is not a direct child, matched by reference
            // since Tree does not override Equals; the removed node keeps its Parent link.
            _RemoveChild(childTree);
            IsLeaf = !_childTrees.Any();
        }

        /// <summary>
        /// deletes children off of this tree.
        /// recursively.
        /// </summary>
        public void RemoveChildren()
        {
            _RemoveChildren();
            IsLeaf = true;
        }

        /// <summary>
        /// Clears depth first: each child empties its own subtree before it is taken off this list,
        /// so every descendant ends with an empty child list and is marked a leaf.
        /// </summary>
        private void _RemoveChildren()
        {
            while (_childTrees.Count > 0)
            {
               // recursively remove all children
                _childTrees[0].RemoveChildren();
                _RemoveChild(_childTrees[0]);
            }
            if (!_childTrees.Any())
            {
                IsLeaf = true;
            }

        }

        private void _RemoveChild( Tree<T> childTree)
        {
            if (!_childTrees.Contains(childTree))
            {
                throw new ArgumentException("Attempted to deleted a tree that does not belong to this colletion");
            }
            
            _childTrees.Remove(childTree);         
        }

        public int Count
        {
            get
            {
                return _GetCount();
            }
        }

        public override string ToString()
        {
            return string.Format("{0} [Children: {1}", _item.ToString(), _childTrees.Count);
        }

        /// <summary>
        /// Checks direct children only, using the default equality for T; grandchildren are not
        /// searched.
        /// </summary>
        public bool ContainsChild(T item)
        {
            bool result = false;
            var comparer = EqualityComparer<T>.Default;
            foreach (var childTree in _childTrees)
            {
                if (comparer.Equals(childTree.Item, item))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Counts this node plus every descendant and recomputes on each call: a root with two
        /// children, one of which has a child, gives 4.
        /// </summary>
        private int _GetCount()
        {
            int result = 1;
            foreach (var childTree in _childTrees)
            {
                result += childTree.Count;
            }
            return result;
        }

        /// <summary>
        /// breadth first search through the tree
        /// </summary>
        /// <param name="values"></param>
        /// <param name="queue"></param>
        /// <returns></returns>
        static Tree<T> _FindBFS(Set<T> values, Queue<Tree<T>> queue)
        {
            // Handles one node per call: a match ends the search; otherwise its children join the
            // back of the queue and the call repeats while nodes remain. Children of a matching
            // node are never queued, and call depth grows by one per node examined. Example: root
            // A with children B and C, and D under B; searching for D checks A, B, C, then D.
            Tree<T> result = null;
            if (queue.Count > 0)
            {
                // pull the tree off the front of the queue
                var treeCheck = queue.Dequeue();

                // check to see if current tree item is the one that we are looking for
                // set value to be returned.
                if (values.Contains(treeCheck.Item))
                {
                    result = treeCheck;
                }
                else
                {
                    // enqueue children trees, to be checked next
                    foreach (var childTree in treeCheck)
                    {
                        queue.Enqueue(childTree);
                    }
                }
                
            }
            // if there are more trees to check and we have not yet found the parent, recursively enter to check
            if( null == result && queue.Count > 0)
            {
                    result = _FindBFS(values, queue);
            }
            return result;
        }

        /// <summary>
        /// returns a list of all decendants of this tree, including itself
        /// </summary>
        /// <returns></returns>
        public List <Tree<T>> GetDescendantsAndSelf()
        {
            List<Tree<T>> treeList = new List<Tree<T>>();
            _DescendantsAndSelfHelper(this, treeList);
            return treeList;
        }

        /// <summary>
        /// Pre-order: a node comes before its children and siblings keep insertion order, so root A
        /// with children B (holding D) and C gives A, B, D, C.
        /// </summary>
        private void  _DescendantsAndSelfHelper(Tree<T> parent, List <Tree<T>> result)
        {
            result.Add(parent);
            foreach (var childTree in parent)
            {
                _DescendantsAndSelfHelper(childTree, result);
            }
        }



        public Tree<T> Find(T item)
        {
            Queue<Tree<T>> queue = new Queue<Tree<T>>();
            queue.Enqueue(this);
            // Returns the first node in level order whose item is in the one-item set, checking
            // the root first, or null if none matches.
            return _FindBFS(new Set<T>{item}, queue);
        }

        public Tree<T> Find(Set<T> values)
        {
            Queue<Tree<T>> queue = new Queue<Tree<T>>();
            queue.Enqueue(this);
            return _FindBFS(values, queue);
        }

        public bool HasChildren
        {
            get
            {
                return _childTrees.Any();
            }
        }

        /// <summary>
        /// Direct children only, unlike Count, which includes this node and all its descendants.
        /// </summary>
        public int ChildrenCount
        {
            get
            {
                return _childTrees.Count();
            }
        }
  
        /// <summary>
        /// Yields direct children only; foreach over a node and the search helpers iterate this.
        /// </summary>
        public IEnumerator<Tree<T>> GetEnumerator()
        {
            return _childTrees.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _childTrees.GetEnumerator();
        }
    }
}

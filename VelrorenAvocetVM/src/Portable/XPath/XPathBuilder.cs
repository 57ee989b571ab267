/*
 * Builds the XPathNode tree for an expression: CodePlex.XPathParser's parser calls these factory
 * methods as it reads the expression, and each new node passes through SetupNode so it points back
 * to this builder. During evaluation, nodes call StartNodeExecution and EndNodeExecution on that
 * builder to raise and lower Depth. FormatLogString turns Depth into indentation for log text.
 * Variables and predicates on reverse steps throw NotSupportedException, so expressions using them
 * fail during parsing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.XPath;
using CodePlex.XPathParser;

namespace Velroren.AvocetVM.Portable.XPath {
    public class XPathBuilder : IXPathBuilder<XPathNode> {
        public bool ShouldLog { get; set; }
        /// <summary>
        /// Counts nested node evaluations; every StartNodeExecution needs a matching
        /// EndNodeExecution, or later log lines keep extra or missing indentation.
        /// </summary>
        public int Depth { get; set; } = 0;

        private List<XPathNode> m_list = new List<XPathNode>();

        public XPathBuilder() {
        }

        public void StartBuild() {
            }

        /// <summary>
        /// The parser's root node is handed back unchanged, with no post-processing step.
        /// </summary>
        public XPathNode EndBuild(XPathNode result) { 
            return result;
            }

        /// <summary>
        /// Every factory method routes through here; XPathNode.GetRelevant calls methods on
        /// Builder, so a node that skipped this step throws NullReferenceException when evaluated.
        /// </summary>
        private XPathNode SetupNode(XPathNode node)
        {
            node.Builder = this;
            return node;
            }

        internal void StartNodeExecution() {
            Depth++;
        }

        internal void EndNodeExecution()
        {
            Depth--;
        }

        internal string FormatLogString(string st, params object[] o)
        {
            // Two spaces per level are prefixed before formatting, so at Depth 3 the text starts
            // with six spaces; braces in st still act as format items.
            st = new string(' ', Depth * 2) + st;
            return string.Format(st, o);
        }

        internal void Log(string st, params object[] o)
        {
            if (ShouldLog)
            {
                string s = FormatLogString(st, o);
            }
        }

        public XPathNode String(string value) {
            return SetupNode(
                new StringNode() {
            
                    String = new XText(value)
                });
            }

        public XPathNode Number(string value) {
            return SetupNode(new NumberNode(value));
            }

        public XPathNode Operator(XPathOperator op, XPathNode left, XPathNode right) {
            return SetupNode(
                new OperatorNode() 
                {
                    Left = left, 
                    Right = right,
                    Operator = op
                });
            }

        public XPathNode Axis(XPathAxis xpathAxis, XPathNodeType nodeType, string prefix, string name) {
            return SetupNode(new AxisNode() 
            {
                Axis = xpathAxis, 
                Name = name,
                NodeType = nodeType
            });
        }

        public XPathNode JoinStep(XPathNode left, XPathNode right)
        {
            return SetupNode(new JoinedNode() 
                {
                    Left = left, 
                    Right = right
                });
            }

        public XPathNode Predicate(XPathNode node, XPathNode condition, bool reverseStep) {
            // Rejected before any node is built, so the parser's call fails rather than returning
            // a partial tree.
            if (reverseStep)
                throw new NotSupportedException();
            return SetupNode(
                new PredicateNode() 
                {
                
                    Node = node, 
                    Condition = condition
                });
        }

        public XPathNode Variable(string prefix, string name)
        {
            throw new NotSupportedException();
        }

        public XPathNode Function(string prefix, string name, IList<XPathNode> args) {
            return SetupNode(new FunctionNode(prefix, name, args));
        }
    }
}

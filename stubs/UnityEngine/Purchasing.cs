// Stand-in for the Unity engine's purchasing module (not available here): a store product as the
// store SDK hands it to the game.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; private set; }

        public ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        // The store's receipt of the purchase; null when the product is not bought.
        public string receipt { get; private set; }

        public Product(ProductDefinition definition, string receipt)
        {
            this.definition = definition;
            this.receipt = receipt;
        }
    }
}

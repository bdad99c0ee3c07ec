using Cydarel.Core.Configuration.Attributes;

[assembly: ProductInfo("Cydarel.Core", "1.0", "CYDAREL-CORE", true)]

namespace GameS
{
    // Propane tank: a shot makes it explode, which hides it.
    public class Propanel_PropInteractive : PropInteractive
    {
        public void Explosion()
        {
            gameObject.SetActive(false);
        }
    }
}

public enum PowerUpType { None, Health, Invincible }

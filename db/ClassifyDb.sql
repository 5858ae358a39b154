-- ClassifyDb: goods names and the commodity codes they are classified under.

CREATE TABLE classify (G_NAME TEXT, CODE_T TEXT);

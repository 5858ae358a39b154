-- complexDB: the commodity codes and the licence codes each one needs.

CREATE TABLE complex (CODE_T TEXT, CODE_S TEXT, G_NAME TEXT, CONTROL_MA TEXT);
